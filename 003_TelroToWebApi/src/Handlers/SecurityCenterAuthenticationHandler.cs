using TelroTo.Common.Authentication;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Resources;
using TelroTo.Web.Model.Api.V1.Authentication;
using TelroTo.Web.Proxy;
using TelroTo.Web.Proxy.Authentication.Exceptions;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.WebApi.Handlers
{
    /// <summary>
    /// Signs in a request that carries a Security Center web token: it runs as the identity the
    /// token stands for, with that identity's privileges. A token refused, or a sign-in with
    /// Security Center that is disabled, is answered 401; a request without a token goes on
    /// unchanged.
    /// </summary>
    public class SecurityCenterAuthenticationHandler : DelegatingHandler
    {
        private readonly TelroTo.Web.Proxy.IWebProxy _webProxy;

        public SecurityCenterAuthenticationHandler(TelroTo.Web.Proxy.IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Blank header values are dropped. Of the rest, only the first is used, trimmed.
            var tokens = request.Headers.TryGetValues(Constants.SecurityCenterWebTokenHeader, out var values) ? values.Where(value => !string.IsNullOrWhiteSpace(value)) : null;
            if (tokens.IsNullOrEmpty())
            {
                return base.SendAsync(request, cancellationToken);
            }

            ClaimsIdentity identity;
            try
            {
                identity = _webProxy.Authenticate(tokens.First().Trim());
            }
            catch (AuthenticationException exception)
            {
                // An AuthenticationException becomes 401 with its error code's friendly text.
                // Other exceptions propagate.
                return Task.FromResult(request.CreateResponse(HttpStatusCode.Unauthorized, exception.ErrorCode.ToFriendlyString()));
            }

            // A null identity with no exception is also refused, with the invalid-credentials
            // message.
            if (identity == null)
            {
                return Task.FromResult(request.CreateResponse(HttpStatusCode.Unauthorized, CommonResources.STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS));
            }

            // Handlers and controllers further down see this identity as the request principal.
            request.GetRequestContext().Principal = new ClaimsPrincipal(identity);
            return base.SendAsync(request, cancellationToken);
        }
    }
}
