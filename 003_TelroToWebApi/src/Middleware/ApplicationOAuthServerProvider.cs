using System;
using System.Security.Claims;
using System.Threading.Tasks;
using TelroTo.Web.Proxy;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.WebApi.Middleware
{
    public class ApplicationOAuthServerProvider : OAuthAuthorizationServerProvider
    {
        private readonly IWebProxy _webProxy;

        public ApplicationOAuthServerProvider(IWebProxy webProxy)
        {
            _webProxy = webProxy;
        }

        public override async Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            await Task.FromResult(context.Validated());
        }

        public override async Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            var password = context.Password ?? string.Empty;
            //GUC needs to be able to programmatically open the Config UI
            var mustUseNoPwdIfScInstallerGUCisRunning = string.IsNullOrEmpty(password) && IsRequestLocal(context.Request);

            bool valid = true;
            if (mustUseNoPwdIfScInstallerGUCisRunning)
            {
                valid = _webProxy.IsScInstallerGusCommunicatorRunning() || _webProxy.IsPasswordValid(password);
            }
            else
            {
                valid = _webProxy.IsPasswordValid(password);
            }
            if (valid)
            {
                var claimsIdentity = GetIdentity(context.UserName, context.Options.AuthenticationType);
                context.Validated(claimsIdentity);
                return;
            }
            context.SetError("invalid_grant", "The password is incorrect.");
            context.Rejected();
        }

        private ClaimsIdentity GetIdentity(string username, string authenticationType)
        {
            var identity = new ClaimsIdentity(authenticationType);
            identity.AddClaim(new Claim("user_name", username));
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
