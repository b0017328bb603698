/*
 * Maps peer-facing calls under api/v1/Proxy onto the injected web proxy. Each action is a single
 * pass-through, except IsLocal, which reads the request. Unlike the other controllers, no action
 * here carries RedirectToHttps or an authorization attribute.
 */
namespace TelroTo.WebApi.Controllers
{
    using System;
    using System.Web.Http;

    using TelroTo.Common.Resources;

    using Web.Model.V1;
    using Web.Proxy;

    public class ProxyController : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ProxyController(IWebProxy webProxy)
        {
            // The null-proxy message here is a literal string, while the sibling controllers take
            // it from CommonResources.
            if (webProxy == null)
                throw new NullReferenceException("The web proxy cannot be null");

            _webProxy = webProxy;
        }
        
        [Route("api/v1/Proxy/DownloadGpackForPeer")]
        [HttpPut]
        public void DownloadGpackForPeer([FromBody]GpackItemAndRegexWrapper item)
        {
            // Nothing is returned to the caller, so the progress of a download can only be read
            // back through CurrentDownloadInformation.
            _webProxy.DownloadGpackItemForPeer(item);
        }

        [Route("api/v1/Proxy/HasInternet")]
        [HttpGet]
        public bool HasInternet()
        {
            return _webProxy.HasInternet();
        }

        /// <summary>
        /// The file URL is read from the request body, so this query is exposed as a POST rather
        /// than a GET.
        /// </summary>
        [Route("api/v1/Proxy/HasDiskSpace")]
        [HttpPost]
        public bool HasDiskSpace([FromBody]string fileUrl)
        {
            return _webProxy.HasDiskSpace(fileUrl);
        }

        [Route("api/v1/Proxy/CurrentDownloadInformation")]
        [HttpGet]
        public CurrentDownloadInfo GetCurrentDownloadInformation()
        {
            return _webProxy.GetCurrentDownloadInformation();
        }

        [Route("api/v1/Proxy/DownloadToken")]
        [HttpGet]
        public string GetDownloadToken()
        {
            return _webProxy.GetDownloadToken();
        }

        [Route("api/v1/Proxy/IsStandalone")]
        [HttpGet]
        public bool IsStandalone()
        {
            return _webProxy.IsStandalone();
        }

        [Route("api/v1/Proxy/IsLocal")]
        [HttpGet]
        public bool IsLocal()
        {
            return Request.IsLocal();
        }

        [Route("api/v1/Proxy/MasterGusParameters")]
        [HttpGet]
        public MasterGusParameters GetMasterGusParameters()
        {
            return _webProxy.GetMasterGusParameters();
        }

        /// <summary>
        /// Despite the Validate route, this calls SetServers. That is the same proxy operation
        /// MasterSettingController exposes as PUT api/v1/Slaves/Servers, reachable here by a plain
        /// GET.
        /// </summary>
        [Route("api/v1/Proxy/Servers/Validate")]
        [HttpGet]
        public void RefreshSlaveServers()
        {
            _webProxy.SetServers();
        }
    }
}
