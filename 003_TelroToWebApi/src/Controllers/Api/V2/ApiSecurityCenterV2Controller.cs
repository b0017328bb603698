using TelroTo.Web.Model.Api.V1.SecurityCenter.Installer;
using TelroTo.Web.Proxy;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V2
{
    /// <summary>
    /// Hidden from the API explorer, so the v2 route is served but not documented.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSecurityCenterV2Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiSecurityCenterV2Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Inform GUS that the installation of the SC Application (and possibly Directory) is Complete.
        /// </summary>
        /// <param name="arguments">The arguments describing the result of the installation</param>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/SecurityCenterInstaller")]
        [Route("api/v2/Master/ScInstallationComplete"), HttpPost]
        public void ScInstallationCompleteWithPassword([FromBody] ScInstallationArguments arguments)
        {
            // Unlike v3 and v4, this route requires the Api/SecurityCenterInstaller privilege. The
            // void return gives 204 on success.
            _webProxy.ScInstallationComplete(arguments);
        }
    }
}
