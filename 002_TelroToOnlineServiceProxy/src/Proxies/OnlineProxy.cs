/*
 * Reads a remote file's size with a HEAD request and turns failures into CustomException values
 * carrying resource messages. Its HttpClient accepts a server certificate only when there are no
 * SSL policy errors, and Dispose releases that client.
 */
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Net.Http;
using System.Net.Security;
using System.Web;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class OnlineProxy : ProxyBase
    { 
        #region Constructor
        public OnlineProxy(IRegistryManager registryManager, ILogHelperFactory logHelperFactory, Uri proxyBaseAddress = null)
            :base(registryManager, logHelperFactory)
        {
            ProxyBaseAddress = proxyBaseAddress;
        }
        #endregion

        #region Public methods
        public long GetFileSizeFromUrl(string fileSizeUrl)
        {
            long? result = null;
            try
            {
                // HEAD returns only headers, so the size comes from Content-Length without
                // downloading the body.
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, fileSizeUrl);

                var response = Send(request, HttpCompletionOption.ResponseHeadersRead);

                if (response.IsSuccessStatusCode)
                {
                    result = response.Content.Headers.ContentLength;
                }
                else
                {
                    // A non-success status such as 404 becomes a validation failure; this
                    // exception is not an AggregateException, so it leaves the method directly.
                    throw new CustomException(CommonResources.OnlineGpackSizeValidationFailed, new CustomFault(CommonResources.OnlineGpackSizeValidationFailed));
                }
            }
            catch (AggregateException ex)
            {
                //Capture only exceptions related to connectivity issues. Other exceptions will be captured by generic catch
                ex.Handle(x =>
                {
                    if (x is HttpException || x is HttpRequestException)
                        throw new CustomException(CommonResources.OnlineGpackSizeValidationConnectionFailed, new CustomFault(CommonResources.OnlineGpackSizeValidationConnectionFailed));
                    return false;
                });
            }

            // A success response without Content-Length leaves result null and fails here; with
            // Content-Length 1048576 the method returns 1048576.
            if (!result.HasValue)
            {
                throw new CustomException(CommonResources.OnlineGpackSizeValidationFailed, new CustomFault(CommonResources.OnlineGpackSizeValidationFailed));
            }
            return result.Value;
        }
        #endregion

        #region Protected methods

        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = new System.Net.Http.WebRequestHandler();
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
               return errors == SslPolicyErrors.None;
            };

            Client = new HttpClient(webRequestHandler);     
            return Client;
        } 
        #endregion

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
