// Stand-in for the OWIN libraries' validating contexts of the OAuth provider (not served here): what the
// token endpoint asks the provider, and the provider's answer (validated, or an error and its description).
using System.Security.Claims;

namespace Microsoft.Owin.Security.OAuth
{
    public abstract class BaseValidatingContext
    {
        protected BaseValidatingContext(OAuthAuthorizationServerOptions options)
        {
            Options = options;
        }

        public OAuthAuthorizationServerOptions Options { get; }

        public bool IsValidated { get; private set; }

        public string Error { get; private set; }

        public string ErrorDescription { get; private set; }

        public bool Validated()
        {
            IsValidated = true;
            Error = null;
            ErrorDescription = null;
            return true;
        }

        public void Rejected()
        {
            IsValidated = false;
        }

        public void SetError(string error, string errorDescription = null)
        {
            Error = error;
            ErrorDescription = errorDescription;
            Rejected();
        }
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingContext
    {
        public OAuthValidateClientAuthenticationContext(OAuthAuthorizationServerOptions options)
            : base(options)
        {
        }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : BaseValidatingContext
    {
        public OAuthGrantResourceOwnerCredentialsContext(OAuthAuthorizationServerOptions options, IOwinRequest request, string userName, string password)
            : base(options)
        {
            Request = request;
            UserName = userName;
            Password = password;
        }

        /// <summary>The token request, with its headers.</summary>
        public IOwinRequest Request { get; }

        public string UserName { get; }

        public string Password { get; }

        /// <summary>The identity the token will carry, once validated.</summary>
        public ClaimsIdentity Identity { get; private set; }

        public bool Validated(ClaimsIdentity identity)
        {
            Identity = identity;
            return Validated();
        }
    }
}
