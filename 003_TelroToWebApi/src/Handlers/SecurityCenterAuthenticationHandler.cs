using TelroTo.Common.Authentication;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Resources;
using TelroTo.Web.Proxy;
using System.Net;
using System.Net.Http;
using System.Security.Claims;

namespace TelroTo.WebApi.Handlers
{
    public class SecurityCenterAuthenticationHandler : DelegatingHandler
    {
        private readonly TelroTo.Web.Proxy.IWebProxy _webProxy;

        public SecurityCenterAuthenticationHandler(TelroTo.Web.Proxy.IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }
    }
}
