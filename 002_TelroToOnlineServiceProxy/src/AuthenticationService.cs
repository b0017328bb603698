/*
 * Turns business-level token requests into calls on an authentication proxy and maps the proxy's
 * token back into the business Token type. The constructor maps the service options to proxy
 * options, builds the proxy, and registers it as ExternalProxy so the base class can dispose it
 * and report its URLs. Both GetToken overloads follow the same steps: map the request, call the
 * proxy, map the result back. The refresh overload also turns some HTTP failures into a
 * WebServiceException.
 */
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using System.Net;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;
using TelroTo.OnlineServiceProxy.Proxies;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// The proxy is created once in the constructor and disposed with the service, so one instance
    /// serves any number of GetToken calls.
    /// </summary>
    public class AuthenticationService : ExternalServiceBase, IAuthenticationService
    {
        private readonly IMappingHelper _mappingHelper;
        private readonly ProxyOptions _proxyOptions;
        private readonly IAuthenticationProxy _authenticationProxy;

        public AuthenticationService(
            ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper,
            AuthenticationServiceOptions authenticationServiceOptions)
        {
            _mappingHelper = mappingHelper;
            _proxyOptions = _mappingHelper.Map<AuthenticationServiceOptions, ProxyOptions>(authenticationServiceOptions);
            _authenticationProxy = new AuthenticationProxy(logHelperFactory, _proxyOptions);
            // Assigning the same instance to ExternalProxy is what lets
            // ExternalServiceBase.Dispose and the URL getters reach it. The cast succeeds because
            // the field was just set to a new AuthenticationProxy.
            ExternalProxy = (AuthenticationProxy)_authenticationProxy;
        }

        public Token GetToken(GetTokenRequest getTokenRequest)
        {
            var proxyGetTokenRequest = _mappingHelper.Map<GetTokenRequest, TelroTo.OnlineServiceProxy.Models.Online.Authentication.GetTokenRequest>(getTokenRequest);

            var token = _authenticationProxy.GetToken(proxyGetTokenRequest);

            var businessToken = _mappingHelper.Map<TelroTo.OnlineServiceProxy.Models.Online.Authentication.Token, Token>(token);

            return businessToken;
        }

        public Token GetToken(GetRefreshedTokenRequest getRefreshedTokenRequest)
        {
            try
            {
                var proxyGetTokenRequest = _mappingHelper.Map<GetRefreshedTokenRequest, TelroTo.OnlineServiceProxy.Models.Online.Authentication.GetRefreshedTokenRequest>(getRefreshedTokenRequest);

                var token = _authenticationProxy.GetToken(proxyGetTokenRequest);

                var businessToken = _mappingHelper.Map<TelroTo.OnlineServiceProxy.Models.Online.Authentication.Token, Token>(token);

                return businessToken;
            }
            catch (ProxyHttpException exception)
            {
                // A 400, 401 or 403 from the refresh call is reported to callers as an expired
                // refresh token with error code 0. Any other status, such as 500, is rethrown
                // unchanged with its original stack trace.
                if (exception.StatusCode == HttpStatusCode.BadRequest || exception.StatusCode == HttpStatusCode.Unauthorized || exception.StatusCode == HttpStatusCode.Forbidden)
                {
                    throw new WebServiceException(0, "Refresh token has expired.");
                }
                throw;
            }
        }
    }
}
