/*
 * Exposes two GET endpoints. One passes the notification list straight through from the injected
 * web proxy. The other answers from the incoming request whether the caller is on the local
 * machine.
 */
namespace TelroTo.WebApi.Controllers
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Web.Http;

    using TelroTo.Common.Resources;
    using TelroTo.Web.Model.V1.Notifications;
    using TelroTo.Web.Proxy;
    using TelroTo.WebApi.Attributes;

    #endregion

    public class NotificationController : ApiController
    {
        private readonly IWebProxy _webProxy;

        public NotificationController(IWebProxy webProxy)
        {
            // The proxy is required. A null argument stops construction with an exception carrying
            // a shared resource message, so the actions can use _webProxy without checking it.
            if (webProxy == null)
                throw new NullReferenceException(CommonResources.WebProxyNullReferenceException);

            _webProxy = webProxy;
        }

        
        /// <summary>
        /// Gets the notifications
        /// </summary>
        /// <return cref="List{Notification}"></return>
        [RedirectToHttps]
        [Route("api/v1/Notifications")]
        [HttpGet]
        public IEnumerable<Notification> GetNotifications()
        {
            return _webProxy.GetNotifications();
        }

        /// <summary>
        /// Gets a value indicating if the the current asking machine is local
        /// </summary>
        /// <return cref="bool"></return>
        [RedirectToHttps]
        [Route("api/v1/Notifications/IsLocal")]
        [HttpGet]
        public bool IsLocal()
        {
            // Answers from the request itself rather than the proxy, so the result depends on how
            // the hosting layer judges the caller's address.
            return Request.IsLocal();
        }

    }
}
