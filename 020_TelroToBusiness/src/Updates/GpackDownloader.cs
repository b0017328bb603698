using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using TelroTo.Business.Model;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Models.Online.Events;

namespace TelroTo.Business.Updates
{
    /// <summary>
    /// Downloads the package (gpack) files from the download centre, or from another update
    /// service's shared gpacks, into a folder, under a temporary name until the file has the size
    /// and the hash (SHA-256) that the online service gives; only a checked file takes its name
    /// there.
    /// </summary>
    public class GpackDownloader
    {
        private readonly Func<IBlobService> _blobService;

        public GpackDownloader(Func<IBlobService> blobService)
        {
            _blobService = blobService;
        }

        /// <summary>
        /// Where the file of a package goes in the folder: under the last segment of its URL.
        /// </summary>
        public static string GetFilePath(string folder, string downloadUrl)
        {
            return Path.Combine(folder, Path.GetFileName(WebUtility.UrlDecode(new Uri(downloadUrl).AbsolutePath)));
        }

        /// <summary>
        /// Null once the checked file is in place (a file already there and right is kept), else
        /// the step that failed, with its detail.
        /// </summary>
        public GusErrorCode? Download(string downloadUrl, long fileSize, string hash, string filePath, Action<double> progress, out string detail)
        {
            detail = null;
            if (File.Exists(filePath) && Check(filePath, fileSize, hash, out _) == null)
            {
                return null;
            }

            var size = GetFileSize(downloadUrl);
            if (size != fileSize)
            {
                detail = size == null ? CommonResources.OnlineGpackSizeValidationConnectionFailed : CommonResources.OnlineGpackSizeValidationFailed;
                return GusErrorCode.PreDownloadValidationFailed;
            }

            return Fetch(downloadUrl, fileSize, hash, filePath, progress, out detail);
        }

        /// <summary>
        /// Downloads the file from that address and checks it, without asking the download centre
        /// for its size first; null once the checked file is in place.
        /// </summary>
        public GusErrorCode? Fetch(string sourceUrl, long fileSize, string hash, string filePath, Action<double> progress, out string detail)
        {
            detail = null;
            if (File.Exists(filePath) && Check(filePath, fileSize, hash, out _) == null)
            {
                return null;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            var partPath = filePath + ".part";
            using var blobService = _blobService();
            void OnProgress(object sender, DownloadProgressChanged e) => progress(e.BytesToDownload > 0 ? 100.0 * e.BytesDownloaded / e.BytesToDownload : 0);
            blobService.DownloadProgressChanged += OnProgress;
            var downloaded = blobService.TryDownloadAsync(sourceUrl, partPath).Result;
            blobService.DownloadProgressChanged -= OnProgress;

            var error = downloaded ? Check(partPath, fileSize, hash, out detail) : GusErrorCode.DownloadOperationFailed;
            if (error != null)
            {
                detail = detail ?? CommonResources.STE_LOG_FAILED_TO_DOWNLOAD_FILE;
                File.Delete(partPath);
                return error;
            }

            File.Delete(filePath);
            File.Move(partPath, filePath);
            return null;
        }

        /// <summary>
        /// The size of the file at that address as the download centre gives it; null when it can't
        /// tell.
        /// </summary>
        public long? GetFileSize(string downloadUrl)
        {
            try
            {
                using var blobService = _blobService();
                return blobService.GetFileSizeFromUrl(downloadUrl);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The free space of the disk that holds the folder (the mounted one nearest to it).
        /// </summary>
        public static long GetFreeSpace(string folder)
        {
            var path = Path.GetFullPath(folder);
            return DriveInfo.GetDrives()
                .Where(drive => path.StartsWith(drive.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(drive => drive.RootDirectory.FullName.Length)
                .First()
                .AvailableFreeSpace;
        }

        private static GusErrorCode? Check(string path, long fileSize, string hash, out string detail)
        {
            var length = new FileInfo(path).Length;
            if (length != fileSize)
            {
                detail = $"The file has {length} bytes instead of {fileSize}.";
                return GusErrorCode.PostDownloadFileSizeValidationFailed;
            }

            using (var sha256 = SHA256.Create())
            using (var file = File.OpenRead(path))
            {
                var fileHash = BitConverter.ToString(sha256.ComputeHash(file)).Replace("-", string.Empty);
                detail = string.Equals(fileHash, hash, StringComparison.OrdinalIgnoreCase) ? null : $"The file's hash {fileHash} is not {hash}.";
                return detail == null ? (GusErrorCode?)null : GusErrorCode.PostDownloadValidationFailed;
            }
        }
    }
}
