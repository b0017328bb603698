/*
 * Adds client-certificate authentication to an OWIN pipeline through one extension method on
 * IAppBuilder, handing the options, log helper factory and web proxy to the middleware.
 */
using TelroTo.WebApi.Authentication.ClientCertificate;
using TelroTo.WebApi.Authentication.ClientCertificate.DefaultClientCertificateValidator;
using TelroTo.Common.Logging;
using TelroTo.Web.Proxy;


namespace Owin
{
    public static class ClientCertificateAuthenticationExtensions
    {
        /// <summary>
        /// Uses the client certificate authentication.
        /// </summary>
        /// <param name="appBuilder">The application builder.</param>
        /// <param name="options">The options.</param>
        public static void UseClientCertificateAuthentication(this IAppBuilder appBuilder, ClientCertificateAuthenticationOptions options, ILogHelperFactory logHelperFactory, IWebProxy webProxy)
        {
            // OWIN builds the middleware with these arguments after the next component; only
            // components registered later run behind it.
            appBuilder.Use<ClientCertificateAuthMiddleware>(options, logHelperFactory, webProxy);
        }
    }
}
