using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Web.Proxy;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.Legacy
{
    /// <summary>
    /// Hidden from the API explorer, so these routes are served but left out of the Swagger
    /// document.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiLegacyController : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiLegacyController(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Requests the GUS state in the Lantedor Update Unified web interface.
        /// </summary>
        [RedirectToHttps]
        [Route("api/v2/Service/State"), HttpGet, PrivilegeAuthorization("Api")]
        public HttpStatusCode GetState()
        {
            // Returning HttpStatusCode only puts that value in the response body. The status is
            // 200 either way, and no state data is returned.
            _webProxy.RaiseGusState();

            return HttpStatusCode.OK;
        }

        /// <summary>
        /// Requests the list of local products and updates in the Lantedor Update Unified web interface.
        /// </summary>
        [RedirectToHttps]
        [Route("api/v2/LocalProductsUpdates"), HttpGet, PrivilegeAuthorization("Api")]
        public HttpStatusCode GetLocalProductsAndUpdates()
        {
            // The proxy only raises the product list. Nothing about the products is returned to
            // the caller.
            _webProxy.RaiseProducts();

            return HttpStatusCode.OK;
        }

        /// <summary>
        /// Checks whether the caller with the given identifier was previously enrolled.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier of the caller.</param>
        [RedirectToHttps]
        [Route("api/v1/Slave/IsOnline"), HttpGet, AllowAnonymous]
        public bool RegisterToSlave(string uniqueIdentifier)
        {
            // This route is open to anonymous callers, and the simple string parameter is bound
            // from the query string.
            return _webProxy.IsPreviouslyEnrolledOrDefault(uniqueIdentifier);
        }
    }
}
