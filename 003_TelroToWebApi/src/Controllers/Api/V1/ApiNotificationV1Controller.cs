using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using TelroTo.Web.Model.Api.V1.Notifications;
using TelroTo.Web.Proxy;
using TelroTo.WebApi.Attributes;

namespace TelroTo.WebApi.Controllers.Api.V1
{
    /// <summary>
    /// Only IsLocal is open to anonymous callers. GetNotifications requires an authenticated user.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    public class ApiNotificationV1Controller : ApiController
    {
        private readonly IWebProxy _webProxy;

        public ApiNotificationV1Controller(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        /// <summary>
        /// Get all notifications
        /// </summary>
        //NOTE: SHOULD NOT BE ANONYMOUS
        [Authorize]
        [RedirectToHttps]
        [Route("api/v1/Notifications")]
        [HttpGet]
        public IEnumerable<Notification> GetNotifications()
        {
            return _webProxy.GetNotifications();
        }

        /// <summary>
        /// Returns true if the request is from the local machine
        /// </summary>
        /// <returns>True if the request is from the local machine</returns>
        [AllowAnonymous]
        [RedirectToHttps]
        [Route("api/v1/Notifications/IsLocal")]
        [HttpGet]
        public bool IsLocal()
        {
            // Reports whether this request came from the local machine.
            return Request.IsLocal();
        }
    }
}
