using TelroTo.Web.Model.Api.V1.SecurityCenter.Installer;
using TelroTo.Web.Proxy;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V3
{
    /// <summary>
    /// Hidden from the API explorer, so the v3 route is served but not documented.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiSecurityCenterV3Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiSecurityCenterV3Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Inform GUS that the installation of the SC Application (and possibly Directory) is Complete.
        /// </summary>
        /// <param name="arguments">The arguments describing the result of the installation</param>
        [RedirectToHttps]
        [SoftwareInstallationAuthorization]
        [Route("api/v3/Master/ScInstallationComplete"), HttpPost]
        public void ScInstallationComplete([FromBody] ScInstallationArguments arguments)
        {
            // This makes the same proxy call as v2 but is authorized by
            // SoftwareInstallationAuthorization. The void return gives 204 on success.
            _webProxy.ScInstallationComplete(arguments);
        }
    }
}
