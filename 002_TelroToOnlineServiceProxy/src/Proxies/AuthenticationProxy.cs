/*
 * Fetches authentication tokens by posting JSON requests to two fixed relative endpoints, one for
 * a fresh token and one for a refreshed token. Both posts go through the ExternalProxyBase
 * pipeline. It builds its own HttpClient so that server certificates are checked by
 * CertificateValidatorHelper unless a proxy address is configured.
 */
using System.IO;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Net.Security;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Handlers;
using TelroTo.OnlineServiceProxy.Models;
using TelroTo.OnlineServiceProxy.Models.Online.Authentication;
using System.Security.Cryptography.X509Certificates;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public class AuthenticationProxy : ExternalProxyBase, IAuthenticationProxy
    {
        private const string GetTokenUrl = "api/v4/Authenticate";
        private const string GetRefreshedTokenUrl = "api/v4/RefreshToken";

        public AuthenticationProxy(ILogHelperFactory logHelperFactory, ProxyOptions options) : base(logHelperFactory, options)
        {
        }

        public Token GetToken(GetTokenRequest getTokenRequest)
        {
            // The configured headers are applied to the client before each post.
            SetClientHeader();
            var requestContent = new ObjectContent<GetTokenRequest>(getTokenRequest, new JsonMediaTypeFormatter());
            var response = Post<Token>(GetTokenUrl, requestContent);
            return response;
        }

        public Token GetToken(GetRefreshedTokenRequest getRefreshedTokenRequest)
        {
            SetClientHeader();
            var requestContent = new ObjectContent<GetRefreshedTokenRequest>(getRefreshedTokenRequest, new JsonMediaTypeFormatter());
            var response = Post<Token>(GetRefreshedTokenUrl, requestContent);
            return response;
        }

        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = GetWebRequestHandler();
            // The callback is added with += on the handler from GetWebRequestHandler, and its
            // result decides whether the TLS server certificate is accepted.
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
                //if dynamic proxy Address is set then only the standard certificate chain validation applies
                return ProxyBaseAddress == null
                    ? CertificateValidatorHelper.ValidateCertificateHandler(sender, certificate, errors)
                    : errors == SslPolicyErrors.None;
            };

            // RequestHandler is placed in the pipeline between the client and the web request
            // handler.
            var proxyHttpClient = HttpClientFactory.Create(webRequestHandler, new RequestHandler());
            return proxyHttpClient;
        }
    }
}
