// Stand-in for Microsoft.Owin.Security.OAuth.OAuthAuthorizationServerProvider (the OWIN libraries are not served
// here): the application's steps of the token endpoint. By default no client is validated and no grant given.
using System.Threading.Tasks;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerProvider
    {
        /// <summary>Decides whether the client of a token request may ask; call context.Validated() to accept it.</summary>
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            return Task.FromResult(0);
        }

        /// <summary>The "password" grant: call context.Validated(identity) to issue a token for the user.</summary>
        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            return Task.FromResult(0);
        }
    }
}
