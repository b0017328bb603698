using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.WebApi.Attributes;
using TelroTo.Web.Model.Api.V1.Test;
using TelroTo.Web.Proxy;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    /// <summary>
    /// Test-only endpoints, hidden from the API description and gated by the Api/Debug privilege.
    /// Each token is passed to the proxy unchanged, and this controller does not inspect it.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiDebugV1Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiDebugV1Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Disable the internet connectivity for testing purpose
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns>True if succeeded, otherwise false</returns>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Debug")]
        [Route("api/v1/Test/DisableInternet")]
        [HttpPost]
        public bool DisableInternet([FromBody]string token)
        {
            // The proxy's bool is returned as a 200 body, so false is not turned into an error
            // status.
            return _webProxy.DisableInternet(token);
        }

        /// <summary>
        /// Enable the internet connectivity for testing purpose
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns>True if succeeded, otherwise false</returns>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Debug")]
        [Route("api/v1/Test/EnableInternet")]
        [HttpPost]
        public bool EnableInternet([FromBody]string token)
        {
            return _webProxy.EnableInternet(token);
        }

        /// <summary>
        /// This will delete the gpack folder containing all the downloaded gpacks
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns>True if succeeded, otherwise false</returns>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Debug")]
        [Route("api/v1/Test/DeleteGpackFolder")]
        [HttpPost]
        public bool DeleteGpackFolder([FromBody]string token)
        {
            return _webProxy.DeleteGpackFolder(token);
        }

        /// <summary>
        /// Get the current state of the service
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns>Current state of the service</returns>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Debug")]
        [Route("api/v1/Test/Service/State")]
        [HttpGet]
        public UpdateServiceState GetServiceState(string token)
        {
            return _webProxy.GetServiceState(token);
        }

        /// <summary>
        /// Returns the proxy's per-product update check results for the given token.
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Debug")]
        [Route("api/v1/Test/Updates")]
        [HttpGet]
        public IEnumerable<CheckForUpdateProductResult> CheckForUpdates(string token)
        {
            return _webProxy.CheckForUpdate(token);
        }
    }

}
