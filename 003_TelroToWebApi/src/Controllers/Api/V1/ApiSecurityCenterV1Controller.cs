/*
 * Gives anonymous HTTPS access to two values from the web proxy: the latest successful license
 * refresh, returned as a string, and the current security-center update version. It also offers
 * one privileged call that tells the proxy the security-center installation has finished.
 */
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Web.Model.Api.V1.SecurityCenter.Client;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSecurityCenterV1Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiSecurityCenterV1Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/LatestLicenseRefresh")]
        [HttpGet]
        public string GetLatestSuccessfulLicenseRefresh()
        {
            return _webProxy.GetLatestSuccessfulLicenseRefresh();
        }

        [RedirectToHttps]
        [AllowAnonymous]
        [Route("api/v1/SecurityCenterUpdateVersion")]
        [HttpGet]
        public SecurityCenterUpdate GetSecurityCenterCurrentUpdateVersion()
        {
            // When IsScGusIntegrationDisabled is true the action returns null and never asks the
            // proxy for the version.
            return _webProxy.IsScGusIntegrationDisabled() ? null : _webProxy.GetSecurityCenterCurrentUpdateVersion();
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterInstaller")]
        [Route("api/v1/Master/ScInstallationComplete")]
        [HttpGet]
        public void ScInstallationComplete()
        {
           // The void return gives 204 No Content unless the proxy throws. The caller needs the
           // Api/SecurityCenterInstaller privilege.
           _webProxy.ScInstallationComplete();
        }
    }
}
