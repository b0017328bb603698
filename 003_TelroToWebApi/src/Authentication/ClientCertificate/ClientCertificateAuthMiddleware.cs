/*
 * Authenticates secondary servers by client certificate in the OWIN pipeline. Invoke acts only
 * when all three are present: a TLS client certificate, a single GusId header value, and a path
 * matching one of the options' patterns. Authenticate then validates the certificate and asks the
 * web proxy for the identity of that certificate and GUS id pair. In every case the request goes
 * on to the next middleware. A failed check only leaves the user unset, and the action's
 * authorization attributes decide.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Owin;
using TelroTo.Common.Logging;
using TelroTo.Web.Model.Api.V1.Slaves.Enrollments;
using TelroTo.Web.Proxy;

namespace TelroTo.WebApi.Authentication.ClientCertificate
{
    /// <summary>
    /// On the secured paths, a request carrying a valid client certificate and its GusId header
    /// runs as the identity that the GUS gives for that pair. Any other request goes on unchanged,
    /// so the authorization of the action decides.
    /// </summary>
    public class ClientCertificateAuthMiddleware : OwinMiddleware
    {
        private readonly ClientCertificateAuthenticationOptions _options;
        private readonly ILoggerHelper _logger;
        private readonly IWebProxy _webProxy;

        public ClientCertificateAuthMiddleware(OwinMiddleware next, ClientCertificateAuthenticationOptions options, ILogHelperFactory logHelperFactory, IWebProxy webProxy)
            : base(next)
        {
            _options = options;
            _logger = logHelperFactory.CreateLoggerHelper("ClientCertificateAuthMiddleware");
            _webProxy = webProxy;
        }

        public override Task Invoke(IOwinContext context)
        {
            var request = context.Request;
            // This OWIN environment key holds the TLS client certificate; it is null when the
            // client sent none.
            var certificate = request.Get<X509Certificate2>("ssl.ClientCertificate");
            string[] gusIds;
            // A GusId header with several values skips authentication, and so does a path matching
            // no pattern. With Paths empty, nothing is authenticated.
            if (certificate != null &&
                request.Headers.TryGetValue("GusId", out gusIds) && gusIds.Length == 1 &&
                _options.Paths.Any(path => Regex.IsMatch(request.Path.Value, path, RegexOptions.IgnoreCase)))
            {
                Authenticate(request, gusIds[0], certificate);
            }

            // This runs for every request, authenticated or not; rejecting is left to
            // authorization.
            return Next.Invoke(context);
        }

        private void Authenticate(IOwinRequest request, string gusId, X509Certificate2 certificate)
        {
            // The validator runs first, so a certificate it rejects, such as an expired one, never
            // reaches the proxy.
            if (!_options.Validator.Validate(certificate))
            {
                _logger.TraceWarning($"Client certificate {certificate.Thumbprint} of {gusId} is not valid");
                return;
            }

            try
            {
                // The proxy decides whether this certificate belongs to that GUS id. A null
                // identity leaves the request anonymous.
                var identity = _webProxy.Authenticate(new ClientCertificateAuthenticationRequest { GusId = gusId, Certificate = certificate });
                if (identity != null)
                {
                    // The claims are wrapped with the options' authentication type, which makes
                    // the identity count as authenticated for the authorization attributes.
                    request.User = new ClaimsPrincipal(new ClaimsIdentity(identity.Claims, _options.AuthenticationType));
                }
            }
            catch (Exception exception)
            {
                // An exception from the proxy is logged and swallowed, so the request continues
                // unauthenticated.
                _logger.TraceWarning(exception, $"Client certificate authentication of {gusId} failed");
            }
        }
    }
}
