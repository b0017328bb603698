/*
 * Handles the OAuth password grant by handing the credential check to the web proxy. Client
 * validation lets every request through, so the grant step does all the checking. A successful
 * proxy call yields claims that are copied into a new identity for the token; an authentication
 * exception or a null identity rejects the request with an invalid_grant error.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using TelroTo.Web.Proxy;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;
using TelroTo.Common;
using TelroTo.Common.Authentication;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.Authentication;
using TelroTo.Web.Proxy.Authentication.Exceptions;

namespace TelroTo.WebApi.Middleware
{
    public class ApplicationOAuthServerProvider : OAuthAuthorizationServerProvider
    {
        private readonly IWebProxy _webProxy;
        private readonly ILoggerHelper _logger;

        public ApplicationOAuthServerProvider(IWebProxy webProxy, ILogHelperFactory logHelperFactory)
        {
            _webProxy = webProxy;
            _logger = logHelperFactory.CreateLoggerHelper("ApplicationOAuthServerProvider");
        }

        public override async Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            // No client id or secret is checked here; each request is marked validated.
            await Task.FromResult(context.Validated());
        }

        public override async Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            // A missing password is passed to the proxy as an empty string, never null.
            var password = context.Password ?? string.Empty;
            // Only the first value of the debug key header is used; a missing or empty value picks
            // the two-argument Authenticate overload.
            var debugApiKey = context.Request.Headers.TryGetValue(Constants.DebugApiKeyHeader, out var debugApiKeys) ? debugApiKeys.FirstOrDefault() : null;

            ClaimsIdentity authenticatedIdentity;
            try
            {
                authenticatedIdentity = string.IsNullOrEmpty(debugApiKey)
                    ? _webProxy.Authenticate(context.UserName, password)
                    : _webProxy.Authenticate(context.UserName, password, debugApiKey);
            }
            catch (AuthenticationException exception)
            {
                _logger.TraceWarning(exception, $"Sign-in of '{context.UserName}' refused: {exception.ErrorCode}");
                // The error code is turned into readable text for the token response, and Rejected
                // followed by return ends the grant.
                context.SetError("invalid_grant", exception.ErrorCode.ToFriendlyString());
                context.Rejected();
                return;
            }
            if (authenticatedIdentity != null)
            {
                var claimsIdentity = GetIdentity(context.UserName, context.Options.AuthenticationType, authenticatedIdentity);
                context.Validated(claimsIdentity);
                return;
            }
            // Reached when the proxy returns no identity without throwing.
            context.SetError("invalid_grant", "The password is incorrect.");
            context.Rejected();
        }

        private ClaimsIdentity GetIdentity(string username, string authenticationType, ClaimsIdentity authenticatedIdentity)
        {
            // The proxy's claims are reused but labelled with the token endpoint's authentication
            // type.
            var identity = new ClaimsIdentity(authenticatedIdentity.Claims, authenticationType);
            // A null username becomes an empty string because a Claim value may not be null.
            identity.AddClaim(new Claim("user_name", username ?? string.Empty));
            return identity;
        }

        private bool IsRequestLocal(IOwinRequest request)
        {
            try
            {
                var localhost = string.Format("localhost:{0}", GlobalConstants.GetHttpsWebApiPort());
                return request != null && request.Get<bool>("server.IsLocal") && request.Host.Value != null && request.Host.Value.Equals(localhost, StringComparison.CurrentCultureIgnoreCase);
            }
            catch (Exception ex)
            {
                return false; //don't bother with logging, because connections outside of the box are always throwing exceptions
            }
        }
    }
}
