using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using TelroTo.Business.Model;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Models.Online.Events;

namespace TelroTo.Business.Updates
{
    /// <summary>
    /// Downloads the package (gpack) files from the download centre into a folder, under a
    /// temporary name until the file has the size and the hash (SHA-256) that the online service
    /// gives; only a checked file takes its name there.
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

            try
            {
                if (_blobService().GetFileSizeFromUrl(downloadUrl) != fileSize)
                {
                    detail = CommonResources.OnlineGpackSizeValidationFailed;
                    return GusErrorCode.PreDownloadValidationFailed;
                }
            }
            catch (Exception)
            {
                detail = CommonResources.OnlineGpackSizeValidationConnectionFailed;
                return GusErrorCode.PreDownloadValidationFailed;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            var partPath = filePath + ".part";
            var blobService = _blobService();
            void OnProgress(object sender, DownloadProgressChanged e) => progress(e.BytesToDownload > 0 ? 100.0 * e.BytesDownloaded / e.BytesToDownload : 0);
            blobService.DownloadProgressChanged += OnProgress;
            var downloaded = blobService.TryDownloadAsync(downloadUrl, partPath).Result;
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
