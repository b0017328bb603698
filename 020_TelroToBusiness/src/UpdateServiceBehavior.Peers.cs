using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Storage;
using TelroTo.Business.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using DownloadModuleErrorCodes = TelroTo.OnlineServiceProxy.Models.Gus.DownloadModuleErrorCodes;
using MainDownloadStatus = TelroTo.OnlineServiceProxy.Models.Gus.DownloadStatus;

namespace TelroTo.Business
{
    /// <summary>
    /// Downloads for peers and applications, and through the main update service: other update
    /// services (their GusService) and the applications of this machine ask for gpacks by id; each
    /// request waits its turn and puts the checked file in the download folder, which is shared under
    /// /api/SharedGpacks. A slave that uses its main update service as proxy has its gpacks
    /// downloaded there and takes them from the main's shared gpacks.
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        /// <summary>
        /// How often a slave asks its main update service how the download it asked for goes.
        /// </summary>
        private static readonly TimeSpan MainDownloadPollInterval = TimeSpan.FromSeconds(1);

        private readonly object _downloadQueueLock = new object();
        private readonly object _gpackFileLock = new object();

        /// <summary>
        /// The download requests run one after the other, each after this one.
        /// </summary>
        private Task _downloadQueue = Task.CompletedTask;

        /// <summary>
        /// The token of the legacy download for a peer that was given and not used yet.
        /// </summary>
        private Guid? _legacyDownloadToken;

        #region Peers

        /// <summary>
        /// Whether the online service or the download centre answers.
        /// </summary>
        public bool HasInternet()
        {
            var options = _settings.Options;
            return _networkService.HttpConnectionCheck(new[] { options.OnlineServiceAddress, options.DownloadCentreAddress }.Where(address => address != null).Select(address => address.AbsoluteUri));
        }

        /// <summary>
        /// Whether the file at that address, of the size the download centre gives, fits in the free
        /// space of the download folder; false when its size can't be had.
        /// </summary>
        public bool HasDiskSpace(string fileUrl)
        {
            var size = _gpackDownloader.GetFileSize(fileUrl);
            return size != null && size <= GpackDownloader.GetFreeSpace(GetDownloadFolder());
        }

        /// <summary>
        /// The gpack being downloaded for a download request, else for an update request; null when
        /// none is.
        /// </summary>
        public CurrentDownloadInfo GetCurrentDownloadInformation()
        {
            return _updates.Read(updates =>
            {
                var download = updates.DownloadRequests.FirstOrDefault(stored => stored.Request.State.Status == DownloadStatus.Running);
                var item = updates.Requests.FirstOrDefault(request => request.Status == UpdateRequestStatus.Started)?.Run.Items.Items
                    .FirstOrDefault(gpackItem => gpackItem.InstallationState == InstallationProgress.InProgress);
                return download != null ? new CurrentDownloadInfo(download.DownloadUrl, download.Request.Download.Id)
                    : item != null ? new CurrentDownloadInfo(item.DownloadUrl, item.Id) : null;
            });
        }

        /// <summary>
        /// A token for one legacy download for a peer (<see cref="DownloadGpackItemForPeer"/>); null
        /// while a download request waits or runs.
        /// </summary>
        public Guid? GetLegacyDownloadToken()
        {
            lock (_downloadQueueLock)
            {
                if (_updates.Read(updates => updates.DownloadRequests.Any(stored => stored.Request.State.Status != DownloadStatus.Completed)))
                {
                    return null;
                }

                _legacyDownloadToken = Guid.NewGuid();
                return _legacyDownloadToken;
            }
        }

        /// <summary>
        /// The legacy download for a peer: with the token it was given, its gpack is queued as a
        /// peer's download request; the peer follows it by the current download and takes the file
        /// from the shared gpacks. Throws GenericException for another token.
        /// </summary>
        public void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item)
        {
            lock (_downloadQueueLock)
            {
                if (item?.GpackItem == null || !Guid.TryParse(item.Token, out var token) || token != _legacyDownloadToken)
                {
                    throw Refusal(DownloadModuleErrorCodes.DownloadRequestFailed, "The download token is not the one this update service gave.");
                }

                _legacyDownloadToken = null;
            }

            QueueDownloadRequest(new ProxyDownloadRequest { Download = new Download { Id = item.GpackItem.Id }, GusRouteIds = new List<string>() });
        }

        /// <summary>
        /// Queues the download of a gpack for a peer (ProxyDownloadRequest, with the update services
        /// it came through) or an application (AppDownloadRequest). Its refusals are GenericException
        /// codes (DownloadModuleErrorCodes): 7 a request that came through more update services than
        /// MaxRequestForwards, 3 a gpack the online service does not give, 2 a file larger than the
        /// free space of the download folder.
        /// </summary>
        public Guid QueueDownloadRequest(DownloadRequest downloadRequest)
        {
            var routeIds = (downloadRequest as ProxyDownloadRequest)?.GusRouteIds?.ToList() ?? new List<string>();
            var maxRequestForwards = _settings.Options.MaxRequestForwards;
            if (routeIds.Count > maxRequestForwards)
            {
                throw Refusal(DownloadModuleErrorCodes.DownloadRequestFailedTooManyRedirects, $"The request came through {routeIds.Count} update services, more than {maxRequestForwards}.");
            }

            var gpackId = downloadRequest.Download?.Id ?? 0;
            Gpack gpack;
            try
            {
                gpack = _onlineSession.Call(service => service.GetGpacks(new GpacksRequest { Ids = new[] { gpackId } }).FirstOrDefault());
            }
            catch (CustomException exception)
            {
                throw Refusal(DownloadModuleErrorCodes.DownloadRequestFailedUnableToDownload, exception.Message, exception);
            }

            if (gpack == null)
            {
                throw Refusal(DownloadModuleErrorCodes.DownloadRequestFailedUnableToDownload, $"The online service has no gpack {gpackId}.");
            }

            if (gpack.FileSize > GpackDownloader.GetFreeSpace(GetDownloadFolder()))
            {
                throw Refusal(DownloadModuleErrorCodes.DownloadRequestFailedMissingDiskSpace, $"The gpack {gpackId} has {gpack.FileSize} bytes, more than the download folder has free.");
            }

            downloadRequest.Id = Guid.NewGuid();
            downloadRequest.Timestamp = DateTime.Now;
            downloadRequest.State = new DownloadState { Status = DownloadStatus.Queued };
            downloadRequest.ErrorCodes = new List<int>();
            var stored = new StoredDownloadRequest
            {
                Request = downloadRequest,
                DownloadUrl = gpack.DownloadUrl,
                FileSize = gpack.FileSize,
                Hash = gpack.Hash,
                FilePath = GpackDownloader.GetFilePath(GetDownloadFolder(), gpack.DownloadUrl)
            };
            lock (_downloadQueueLock)
            {
                _updates.Update(updates => updates.DownloadRequests.Add(stored));
                _downloadQueue = _downloadQueue.ContinueWith(previous => RunDownloadRequest(stored));
            }

            _logger.TraceInformation("Download request {0}: gpack {1} for {2}.", downloadRequest.Id, gpackId,
                downloadRequest is AppDownloadRequest appRequest ? $"the application {appRequest.AppId}" : routeIds.Any() ? $"the update service {routeIds.Last()}" : "a peer");
            return downloadRequest.Id;
        }

        /// <summary>
        /// Null for an unknown request.
        /// </summary>
        public DownloadRequest GetDownloadRequest(Guid id)
        {
            return _updates.Read(updates => updates.DownloadRequests.FirstOrDefault(stored => stored.Request.Id == id)?.Request);
        }

        /// <summary>
        /// The file of a download request that succeeded; null for any other.
        /// </summary>
        public string GetDownloadFilePath(Guid id)
        {
            return _updates.Read(updates => updates.DownloadRequests.FirstOrDefault(stored => stored.Request.Id == id && stored.Request.State.Result == DownloadResult.Success)?.FilePath);
        }

        #endregion

        #region Downloads

        private void RunDownloadRequest(StoredDownloadRequest stored)
        {
            var request = stored.Request;
            GusErrorCode? error;
            string detail;
            _updates.Update(updates =>
            {
                request.State = new DownloadState { Status = DownloadStatus.Running };
                request.Timestamp = DateTime.Now;
            });
            try
            {
                error = DownloadGpack(request.Download.Id, stored.DownloadUrl, stored.FileSize, stored.Hash, stored.FilePath, (request as ProxyDownloadRequest)?.GusRouteIds,
                    percentage => _updates.Update(updates => request.State.ProgressPercentage = percentage), out detail);
            }
            catch (Exception exception)
            {
                error = GusErrorCode.DownloadOperationFailed;
                detail = exception.Message;
            }

            _updates.Update(updates =>
            {
                request.State = new DownloadState { Status = DownloadStatus.Completed, Result = error == null ? DownloadResult.Success : DownloadResult.Failure,
                    ProgressPercentage = error == null ? 100 : request.State.ProgressPercentage };
                request.ErrorCodes = error == null ? new List<int>() : new List<int> { (int)error };
                request.Timestamp = DateTime.Now;
            });
            _logger.TraceInformation("Download request {0}: {1}", request.Id, error == null ? "done." : $"failed ({error}, {detail}).");
        }

        /// <summary>
        /// Puts the checked file of a gpack in place, one gpack at a time: a slave that uses its main
        /// update service as proxy asks the main for it (through its peer routes, with the update
        /// services the request came through), then takes it from the main's shared gpacks; the others
        /// download it from the download centre.
        /// </summary>
        private GusErrorCode? DownloadGpack(int gpackId, string downloadUrl, long fileSize, string hash, string filePath, IEnumerable<string> routeIds,
            Action<double> progress, out string detail)
        {
            lock (_gpackFileLock)
            {
                if (GetGusType() != GusType.Slave || !_settings.Read(settings => settings.UseMainAsProxy))
                {
                    return _gpackDownloader.Download(downloadUrl, fileSize, hash, filePath, progress, out detail);
                }

                if (!DownloadOnMain(gpackId, routeIds, progress))
                {
                    detail = CommonResources.PeerRequestFailed;
                    return GusErrorCode.DownloadOperationFailed;
                }

                var sharedGpack = new Uri(new Uri($"https://{GetMasterAddress()}:{GlobalConstants.GetHttpsWebApiPort()}/"), "api/SharedGpacks/" + Uri.EscapeDataString(Path.GetFileName(filePath)));
                return _gpackDownloader.Fetch(sharedGpack.AbsoluteUri, fileSize, hash, filePath, progress, out detail);
            }
        }

        /// <summary>
        /// Has the main update service download the gpack and waits until it has; false when it
        /// refuses, fails or can't be reached.
        /// </summary>
        private bool DownloadOnMain(int gpackId, IEnumerable<string> routeIds, Action<double> progress)
        {
            try
            {
                var requestId = _gusService(routeIds).DownloadRequest(gpackId);
                while (true)
                {
                    var state = _gusService(routeIds).GetDownloadRequest(requestId).State;
                    if (state.Status == MainDownloadStatus.Success || state.Status == MainDownloadStatus.Failure)
                    {
                        return state.Status == MainDownloadStatus.Success;
                    }

                    progress(state.ProgressPercentage ?? 0);
                    Thread.Sleep(MainDownloadPollInterval);
                }
            }
            catch (Exception exception)
            {
                _logger.TraceWarning(exception, $"The main update service did not download the gpack {gpackId}.");
                return false;
            }
        }

        private static GenericException Refusal(DownloadModuleErrorCodes code, string message, Exception innerException = null)
        {
            return new GenericException(new[] { new Error<int>((int)code, message) }, message, innerException);
        }

        #endregion
    }
}
