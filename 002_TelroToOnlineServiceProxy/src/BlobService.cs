/*
 * Turns the event-based download of one BlobProxy into an awaitable call, and passes the proxy's
 * size lookup and endpoint test through unchanged. TryDownloadAsync attaches two local handlers,
 * starts the download and awaits a per-call TaskCompletionSource that the completed handler
 * settles. The handlers close over that source and over a Throttler that is built on first use.
 * Progress events go through the throttler into the public DownloadProgressChanged event as
 * DownloadProgressChanged models. The proxy is created in the constructor from mapped options and
 * lives until Dispose.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Online.Events;
using TelroTo.OnlineServiceProxy.Proxies;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http.Headers;
using System.Security;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Wraps a single BlobProxy that is created in the constructor and disposed with the service.
    /// </summary>
    public class BlobService : IBlobService
    {
        private readonly ProxyOptions _blobProxyOptions;
        private readonly IMappingHelper _mappingHelper;
        private readonly BlobProxy _blobProxy;
        private readonly ILoggerHelper _logger;

        public event EventHandler<DownloadProgressChanged> DownloadProgressChanged;

        public BlobService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, BlobServiceOptions blobServiceOptions)
        {
            _logger = logHelperFactory.CreateLoggerHelper("BlobService");
            _mappingHelper = mappingHelper;
            // The options are mapped once here, and that same ProxyOptions instance is handed to
            // the proxy.
            _blobProxyOptions = _mappingHelper.Map<BlobServiceOptions, ProxyOptions>(blobServiceOptions);
            _blobProxy = new BlobProxy(logHelperFactory, _blobProxyOptions);
        }

        public long GetFileSizeFromUrl(string fileUrl)
        {
            return _blobProxy.GetFileSizeFromUrl(fileUrl);
        }

        /// <summary>
        /// Returns true only when the completed event reports neither cancellation nor error. A
        /// cancellation or error set on the source surfaces at the await, lands in the catch, is
        /// logged and yields false.
        /// </summary>
        public async Task<bool> TryDownloadAsync(string source, string destination)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();

            Throttler throttler = null;
            DownloadProgressChangedEventArgs downloadProgressChangedEventArgs = null;

            void BlobProxyOnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
            {
                // Only the latest args are kept. The throttled action reads this captured variable
                // when it fires, so it forwards the newest progress rather than the args from the
                // event that created the throttler.
                downloadProgressChangedEventArgs = args;

                // The throttler is built on the first progress event and reused for the rest of
                // this download, so at most one exists per call.
                if (throttler == null)
                {
                    throttler = new Throttler(
                        false,
                        () =>
                        {
                            this.BlobProxyOnDownloadProgressChanged(sender, downloadProgressChangedEventArgs);
                        },
                        2500);
                }

                throttler.Trigger();
            }

            void BlobProxyOnDownloadCompleted(object sender, AsyncCompletedEventArgs args)
            {
                // The throttler is suspended before the task is settled. If no progress event
                // arrived it is still null and the ?. skips it.
                throttler?.Suspend();
                this.BlobProxyOnDownloadCompleted(sender, args, taskCompletionSource);
            }

            try
            {
                // Both handlers are attached before Download starts so that no event from this
                // download is missed.
                _blobProxy.DownloadCompleted += BlobProxyOnDownloadCompleted;
                _blobProxy.DownloadProgressChanged += BlobProxyOnDownloadProgressChanged;
                _blobProxy.Download(source, destination);

                return await taskCompletionSource.Task;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to download");
                taskCompletionSource.TrySetException(ex);
                return false;
            }
            finally
            {
                // Handlers are detached so this call's closures are not invoked by a later download.
                _blobProxy.DownloadCompleted -= BlobProxyOnDownloadCompleted;
                _blobProxy.DownloadProgressChanged -= BlobProxyOnDownloadProgressChanged;
                throttler?.Dispose();
            }
        }

        private void BlobProxyOnDownloadCompleted(object sender, AsyncCompletedEventArgs e, TaskCompletionSource<bool> taskCompletionSource)
        {
            // Cancellation is checked before Error, so args with both set are reported as a
            // cancellation.
            if (e.Cancelled)
            {
                taskCompletionSource.TrySetCanceled();
                return;
            }

            if (e.Error != null)
            {
                taskCompletionSource.TrySetException(e.Error);
                return;
            }

            // The Try* setters return false rather than throw if the source was already settled.
            taskCompletionSource.TrySetResult(true);
        }

        private void BlobProxyOnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressChanged?.Invoke(sender, new DownloadProgressChanged(e.BytesReceived, e.TotalBytesToReceive));
        }

        public bool TestDownloadCenterEndpoint(string downloadCenterUrl)
        {
            return _blobProxy.TestDownloadCenterEndpoint(downloadCenterUrl);
        }

        public void Dispose()
        {
            _blobProxy.Dispose();
        }
    }
}
