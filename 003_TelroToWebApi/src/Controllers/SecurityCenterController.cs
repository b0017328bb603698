/*
 * Serves two GET endpoints that report Security Center state held by the injected web proxy. The
 * first returns the latest successful license refresh as a string. The second returns the current
 * update version as a SecurityCenterUpdate object. Both carry RedirectToHttps only, with no
 * Authorize attribute.
 */
namespace TelroTo.WebApi.Controllers
{
    using System;
    using System.Web.Http;
    using Common.Resources;
    using Web.Model.V1.ProductModels;
    using Web.Proxy;
    using Attributes;

    public class SecurityCenterController : ApiController
    {
        private readonly IWebProxy _webProxy;

        public SecurityCenterController(IWebProxy webProxy)
        {
            if (webProxy == null)
                throw new NullReferenceException(CommonResources.WebProxyNullReferenceException);

            _webProxy = webProxy;
        }

        /// <summary>
        /// Gets the latest successful license refreshed.
        /// </summary>
        [RedirectToHttps]
        [Route("api/v1/LatestLicenseRefresh")]
        [HttpGet]
        public string GetLatestSuccessfulLicenseRefresh()
        {
            // The proxy's string is returned unchanged, so its format is whatever the proxy
            // produces.
            return _webProxy.GetLatestSuccessfulLicenseRefresh();
        }

        /// <summary>
        /// Gets the current version of SC for the GUS it's managing
        /// </summary>
        [RedirectToHttps]
        [Route("api/v1/SecurityCenterUpdateVersion")]
        [HttpGet]
        public SecurityCenterUpdate GetSecurityCenterCurrentUpdateVersion()
        {
            return _webProxy.GetSecurityCenterCurrentUpdateVersion();
        }
    }
}
