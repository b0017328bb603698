// Stand-in for the OWIN libraries' UseOAuthAuthorizationServer/UseOAuthBearerAuthentication extensions (not served here).
using Microsoft.Owin.Security.OAuth;

namespace Owin
{
    public static class OAuthExtensions
    {
        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            // The OWIN libraries also hand the middleware the app builder.
            return app.Use<OAuthAuthorizationServerMiddleware>(options);
        }

        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options)
        {
            return app.Use<OAuthBearerAuthenticationMiddleware>(options);
        }
    }
}
