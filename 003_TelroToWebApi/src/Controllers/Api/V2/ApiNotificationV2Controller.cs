/*
 * Returns notifications for a filter built from the query string. The query is validated, mapped
 * from this API's QueryNotification to the proxy model type of the same name, and passed to the
 * web proxy. The proxy's result is sent back with 200.
 */
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Common.Helpers;
using TelroTo.Web.Proxy;
using TelroTo.WebApi.Attributes;
using TelroTo.WebApi.Controllers.Api.V2.Queries;

namespace TelroTo.WebApi.Controllers.Api.V2
{
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiNotificationV2Controller : ApiController
    {
        private readonly IWebProxy _webProxy;
        private readonly IMappingHelper _mappingHelper;

        public ApiNotificationV2Controller(IWebProxy webProxy, IMappingHelper mappingHelper)
        {
            _webProxy = webProxy;
            _mappingHelper = mappingHelper;
        }

        [RedirectToHttps]
        [PrivilegeAuthorization("Api/Notifications")]
        [Route("api/v2/Notifications")]
        [HttpGet]
        public IHttpActionResult GetNotifications([FromUri] QueryNotification query)
        {
            if (!ModelState.IsValid)
            {
                // Invalid binding gives a bare 400 with no model state details.
                return BadRequest();
            }

            // Both query types are named QueryNotification, so the target is written with its full
            // namespace.
            var proxyQuery = _mappingHelper.Map<QueryNotification, TelroTo.Web.Model.Api.V2.Queries.QueryNotification>(query);

            return Ok(_webProxy.GetNotifications(proxyQuery));
        }
    }
}
