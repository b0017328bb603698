using System;
using System.Web.Http.Controllers;
using IWebProxy = TelroTo.Web.Proxy.IWebProxy;

namespace TelroTo.WebApi.Attributes
{
    /// <summary>
    /// The check of the home and setting contents: the caller must be signed in with the "Web"
    /// privilege, and the GUS password must be set (before that, only its initialization is
    /// served).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public class HomePageAuthorization : WebPageAuthorization
    {
        private readonly IWebProxy _webProxy;

        public HomePageAuthorization(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            return !_webProxy.PasswordInitializationRequired() && base.IsAuthorized(actionContext);
        }
    }
}
