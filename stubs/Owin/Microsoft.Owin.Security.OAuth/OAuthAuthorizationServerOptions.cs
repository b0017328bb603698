// Stand-in for Microsoft.Owin.Security.OAuth.OAuthAuthorizationServerOptions and OAuthBearerAuthenticationOptions
// (the OWIN libraries are not served here).
using System;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerOptions
    {
        /// <summary>The path of the token endpoint, "/Token".</summary>
        public PathString TokenEndpointPath { get; set; }

        public OAuthAuthorizationServerProvider Provider { get; set; } = new OAuthAuthorizationServerProvider();

        public TimeSpan AccessTokenExpireTimeSpan { get; set; } = TimeSpan.FromMinutes(20);

        /// <summary>When false, the token endpoint answers only over HTTPS.</summary>
        public bool AllowInsecureHttp { get; set; }

        /// <summary>The authentication type of the identities that the tokens carry.</summary>
        public string AuthenticationType { get; set; } = "Bearer";
    }

    public class OAuthBearerAuthenticationOptions
    {
    }
}
