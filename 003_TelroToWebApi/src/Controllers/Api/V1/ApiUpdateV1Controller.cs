/*
 * Lets a caller holding the Api privilege trigger an update check through the web proxy.
 */
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiUpdateV1Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiUpdateV1Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Refresh the updates from Lantedor master server
        /// </summary>
        [RedirectToHttps]
        [PrivilegeAuthorization("Api")]
        [Route("api/v1/Updates/Refresh")]
        [HttpPost]
        public HttpStatusCode RefreshUpdates()
        {
            // The check runs inside the request. The returned enum is serialized as the body of a
            // 200 response, and a proxy exception propagates to Web API.
            _webProxy.ApiUpdateCheckForUpdate();
            return HttpStatusCode.OK;
        }
    }

}
