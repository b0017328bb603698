/*
 * Calls a peer's proxy endpoints: each method appends a fixed api/v1/Proxy path to the peer base
 * URL and uses the base class's Get, PostJson or PutJson, while file downloads go through a
 * WebClientProxy. A 404 from a peer becomes a PeerRequestFailed CustomException; other errors go
 * to the base handler.
 */
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Helpers;
using TelroTo.OnlineServiceProxy.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Resources;
using System.Web;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class PeerProxy : ProxyBase, IPeerProxy
    {      
        private readonly WebClientProxy _webClient;

        #region Constructors        
        public PeerProxy(IRegistryManager registryManager, ILogHelperFactory logHelperFactory, string languageCode = "en", TimeSpan? timeout = null)
            : base(registryManager, logHelperFactory)
        {
            LanguageCode = languageCode;
            // Without a timeout, requests wait up to 20 minutes.
            Timeout = timeout ?? TimeSpan.FromMinutes(20);
            _webClient = new WebClientProxy();
        }
        #endregion

        #region Proxy methods

        public void DownloadFileFromPeer(string fileUrl, string destinationPath)
        {
            try
            {
                _webClient.DownloadFile(fileUrl, destinationPath);
            }
            catch (WebException e)
            {
                // Only WebException is converted, its message reused for both the exception and
                // its fault; other exceptions pass through unchanged.
                throw new CustomException(e.Message, new CustomFault(e.Message));
            }           
        }

        public CurrentDownloadInfo GetCurrentDownloadInfo(string peerBaseUrl)
        {
            string url = $"{peerBaseUrl}/api/v1/Proxy/CurrentDownloadInformation";
            return Get<CurrentDownloadInfo>(url);
        }

        public string GetDownloadToken(string peerBaseUrl)
        {
            string url = $"{peerBaseUrl}/api/v1/Proxy/DownloadToken";
            // The token arrives JSON-quoted, so quotes are trimmed: "xyz" gives xyz.
            return TrimStringResponse(Get<string>(url));
        }

        public bool GetHasDiskSpace(string peerBaseUrl, string fileDownloadUrl)
        {
            string url = $"{peerBaseUrl}/api/v1/Proxy/HasDiskSpace";
            // Sends the file URL as the JSON body and reads back whether the peer has room for it.
            return PostJson<string, bool>(url, fileDownloadUrl);
        }

        public bool GetHasInternetConnection(string peerBaseUrl)
        {
            string url = $"{peerBaseUrl}/api/v1/Proxy/HasInternet";
            return Get<bool>(url);
        }

        public string RequestDownloadGpack(string peerBaseUrl, GpackItemAndRegexWrapper gpackItemAndRegexWrapper)
        {
            string url = $"{peerBaseUrl}/api/v1/Proxy/DownloadGpackForPeer";
            // Sends the wrapper as a PUT body; unlike the token, this string reply is returned
            // without trimming.
            return PutJson<GpackItemAndRegexWrapper, string>(url, gpackItemAndRegexWrapper);
        }
        #endregion

        #region Protected Methods
        protected override bool HandleException(Exception exception)
        {
            var httpException = exception as HttpException;
            // Only an HttpException with code 404 is mapped here, and the method throws rather
            // than returning true.
            if (httpException != null && httpException.GetHttpCode() == 404)
            {
                throw new CustomException(CommonResources.PeerRequestFailed,
                        new CustomFault(CommonResources.PeerRequestFailed));
            }

            //return false if not handled.
            return base.HandleException(exception);
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// This method trim the quote characters ("") from a response.
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static string TrimStringResponse(string response)
        {
            // Trim removes every leading and trailing double quote, not just one pair.
            return response.Trim('"');
        }
        #endregion
    }   
}
