/*
 * Checks a download center endpoint, reads remote file sizes and downloads files. Endpoint checks
 * and size lookups go through the base class's Get and Head. Those use an HttpClient that accepts
 * only server certificates without SSL policy errors. Downloads run on a WebClientProxy, and its
 * completion and progress events are raised again as this class's own events with this proxy as
 * sender. Dispose detaches those handlers and disposes the WebClient before disposing the base.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Helpers;
using TelroTo.OnlineServiceProxy.Models;


namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class BlobProxy : ProxyBase
    {
        private const string GetDownloadCenterVersion = "version";

        private readonly ProxyOptions _blobProxyOptions;
        private readonly WebClient _webClient;

        public event EventHandler<AsyncCompletedEventArgs> DownloadCompleted;
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        /// <summary>
        /// Constructor
        /// </summary>
        public BlobProxy(ILogHelperFactory logHelperFactory, ProxyOptions blobProxyOptions) : base(logHelperFactory, blobProxyOptions)
        {
            _blobProxyOptions = blobProxyOptions;

            _webClient = new WebClientProxy();
            // Without a configured WebProxy, the WebClient keeps its default proxy setting.
            if (_blobProxyOptions.WebProxy != null)
            {
                _webClient.Proxy = GetWebProxy();
            }   
            
            _webClient.DownloadFileCompleted += WebClientOnDownloadFileCompleted;
            _webClient.DownloadProgressChanged += WebClientOnDownloadProgressChanged;
        }

        #region IDisposable

        public override void Dispose()
        {
            _webClient.DownloadFileCompleted -= WebClientOnDownloadFileCompleted;
            _webClient.DownloadProgressChanged -= WebClientOnDownloadProgressChanged;
            _webClient.Dispose();

            base.Dispose();
        }

        #endregion

        public bool TestDownloadCenterEndpoint(string downloadCenterUrl)
        {
            try
            {
                var apiUri = new Uri(downloadCenterUrl + GetDownloadCenterVersion);

                HttpResponseMessage response;
                // Success needs a body that parses as a Version once surrounding double quotes are
                // trimmed, so a body of "\"2.1.0\"" gives true.
                try
                {
                    // Only the path and query of downloadCenterUrl are passed on; its scheme and
                    // host are dropped.
                    response = Get(apiUri.PathAndQuery);
                }
                catch (ProxyHttpException)
                {
                    return false;
                }

                // Attempts to convert the value to its Version equivalent
                return Version.TryParse(response.Content.ReadAsStringAsync().Result.Trim(new[] {'"'}), out _);
            }
            catch (Exception e)
            {
                // Any other failure, such as a malformed URL or an unreadable body, is logged at
                // debug level, so this method never throws.
                Logger.TraceDebug(e, string.Format(CommonResources.STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED, downloadCenterUrl));
                return false;
            }
        }

        public long GetFileSizeFromUrl(string fileUrl)
        {
            var relativeUri = new Uri(fileUrl).PathAndQuery;
            try
            {
                // A response without Content-Length makes .Value throw InvalidOperationException.
                // That exception is not caught here and reaches the caller unchanged.
                return Head(relativeUri).Content.Headers.ContentLength.Value;
            }
            catch (ProxyHttpException)
            {
                // The HTTP failure is replaced by a plain Exception naming the URL; the original
                // is not kept as the inner exception.
                throw new Exception(string.Format("Unable to retrieve file size for fileUrl=%%{0}%%", fileUrl));
            }
        }

        public void Download(string source, string destination)
        {
            try
            {
                var uri = new Uri(source);
                // Returns at once, and the outcome arrives later through DownloadCompleted. Only
                // failures raised while starting, such as an invalid URI, are logged and rethrown
                // here.
                _webClient.DownloadFileAsync(uri, destination);
            }
            catch (Exception e)
            {
                Logger.TraceError(e, CommonResources.STE_LOG_FAILED_TO_DOWNLOAD_FILE);
                throw;
            }
        }

        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = GetWebRequestHandler();
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
                return errors == SslPolicyErrors.None;
            };

            return new HttpClient(webRequestHandler, true);
        }

        private void WebClientOnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            DownloadCompleted?.Invoke(this, e);
        }

        private void WebClientOnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressChanged?.Invoke(this, e);
        }
    }
}
