using TelroTo.Web.Model.Api.V2.SecurityCenter.Installer;
using TelroTo.Web.Proxy;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V4
{
    /// <summary>
    /// Hidden from the API explorer, so the v4 route is served but not documented.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSecurityCenterV4Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiSecurityCenterV4Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Inform GUS that the installation of the SC Application (and possibly Directory) is Complete.
        /// </summary>
        /// <param name="arguments">The arguments describing the result of the installation</param>
        [RedirectToHttps]
        [SoftwareInstallationAuthorization]
        [Route("api/v4/Master/ScInstallationComplete"), HttpPost]
        public void ScInstallationComplete([FromBody] ScInstallationArguments arguments)
        {
            // Binds ScInstallationArguments from the V2 model namespace, where v2 and v3 take the
            // V1 type, so the body shape can differ.
            _webProxy.ScInstallationComplete(arguments);
        }
    }
}
