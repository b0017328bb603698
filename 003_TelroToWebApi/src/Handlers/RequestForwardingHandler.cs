/*
 * Sends a request on to the host named in its X-Forwarded-Host, X-Forwarded-Proto and
 * X-Forwarded-Port headers, using the first value of each, and returns that host's response as
 * this pipeline's response. A request without a non-blank forwarded host and scheme goes to the
 * inner handlers unchanged. When the settings say to use the main instance as proxy, the target is
 * rewritten to the active proxy, and a GUS-Forward-Count header bounds the number of hops. Each
 * forwarded request gets its own HttpClient, built over a handler that carries the configured
 * outbound proxy and a certificate callback.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;

using TelroTo.Common.Logging;
using TelroTo.Web.Model.Web.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Web.Proxy;

namespace TelroTo.WebApi.Handlers
{
    public class RequestForwardingHandler : DelegatingHandler
    {
        public RequestForwardingHandler(
            ILogHelperFactory logHelperFactory,
            TelroTo.Web.Proxy.IWebProxy webProxy)
        {
			_logHelperFactory = logHelperFactory;
            _webProxy = webProxy;
            _logger = logHelperFactory.CreateLoggerHelper("RequestForwardingHandler");
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var forwardedPrototype = GetForwardedPrototype(request);
            var forwardedHost = GetForwardedHost(request);
            var forwardedPort = GetForwardedPort(request);

            var forwardUri = GetForwardUri(forwardedHost, forwardedPort, forwardedPrototype, request.RequestUri);

            if (forwardUri == null)
            {
                return await base.SendAsync(request, cancellationToken);
            }

            if (_webProxy.UseMainAsProxy())
            {
                // The header holds the hops already taken, so a request without it makes hop 1.
                // With a maximum of 3, a request arriving with count 1 becomes 2 and goes to the
                // proxy. One arriving with count 2 becomes 3, fails the check, and uses the local
                // connection.
                var forwardCount = this.GetForwardCount(request) + 1;

                if (forwardCount < _webProxy.GetMaxRequestForwards())
                {
                    _logger.TraceDebug("Main configured as proxy");

                    var activeProxyUri = _webProxy.GetActiveProxyUri();

                    if (activeProxyUri != null)
                    {
                        // The proxy URI supplies the scheme, host and port while the forward URI's
                        // path and query stay. If the proxy URI has a blank host or scheme, the
                        // helper returns null and the earlier forward URI is kept.
                        forwardUri = GetForwardUri(activeProxyUri.Host, activeProxyUri.Port, activeProxyUri.Scheme, forwardUri) ?? forwardUri;
                        this.SetForwardCount(request, forwardCount);
                    }
                    else
                    {
                        _logger.TraceDebug("No active proxy, fallback to local internet connection");
                    }
                }
                else
                {
                    _logger.TraceDebug($"Maximum GUS forward reached ({forwardCount}), fallback to local internet connection");
                }
            }
 
            _logger.TraceDebug($"Forward request to %%{forwardUri}%%");
            request.RequestUri = forwardUri;
            // The Host header is set to the original forwarded host even when the URI now points
            // at a proxy.
            request.Headers.Host = forwardedHost;

            if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Head)
            {
                request.Content = null;
            }

            using (var client = GetHttpClient())
            {
                if (request.Method == HttpMethod.Head)
                {
                    // HEAD completes once the headers are read, without buffering a body.
                    return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                }

                return await client.SendAsync(request, cancellationToken);
            }
        }

        /// <summary>
        /// Gives the host:port authority of the request that a certificate check was raised for. It
        /// is the address authority when the sender is an HttpWebRequest, the sender itself when it
        /// is a string, and null otherwise.
        /// </summary>
        private string GetAuthority(object sender)
        {
            var webRequest = sender as HttpWebRequest;
            if (webRequest != null)
            {
                return webRequest.Address?.Authority;
            }

            return sender as string;
        }

        private string GetForwardedHost(HttpRequestMessage request)
        {
            IEnumerable<string> forwardedHosts;
            return request.Headers.TryGetValues("X-Forwarded-Host", out forwardedHosts)
                ? forwardedHosts.FirstOrDefault()
                : null;
        }

        /// <summary>
        /// A missing or non-numeric X-Forwarded-Port gives -1, which UriBuilder takes as the
        /// scheme's default port, for example 443 for https.
        /// </summary>
        private int GetForwardedPort(HttpRequestMessage request)
        {
            IEnumerable<string> forwardedPorts;
            var forwardedPort = request.Headers.TryGetValues("X-Forwarded-Port", out forwardedPorts) ? forwardedPorts.FirstOrDefault() : null;

            int port;
            if (Int32.TryParse(forwardedPort, out port))
            {
                return port;
            }
            else
            {
                return -1;
            }


        }

        private string GetForwardedPrototype(HttpRequestMessage request)
        {
            IEnumerable<string> forwardedProtocols;
            return request.Headers.TryGetValues("X-Forwarded-Proto", out forwardedProtocols)
                ? forwardedProtocols.FirstOrDefault()
                : null;
        }

        private Uri GetForwardUri(string forwardedHost, int port, string forwardedScheme, Uri requestUri)
        {
            // A null result means "do not forward": SendAsync then passes the request on
            // untouched, and the proxy rewrite keeps its earlier URI.
            if (string.IsNullOrWhiteSpace(forwardedHost) || string.IsNullOrWhiteSpace(forwardedScheme))
            {
                return null;
            }

            var forwardUriBuilder = new UriBuilder(requestUri)
            {
                Scheme = forwardedScheme,
                Host = forwardedHost,
                Port = port
            };

            return forwardUriBuilder.Uri;
        }

        /// <summary>
        /// A missing header, or a value that does not parse as an integer, counts as zero hops.
        /// </summary>
        private int GetForwardCount(HttpRequestMessage request)
        {
            IEnumerable<string> values;
            var forwardedCountValue = request.Headers.TryGetValues("GUS-Forward-Count", out values)
                ? values.FirstOrDefault()
                : null;

            if (forwardedCountValue == null)
            {
                return 0;
            }

            int forwardedCount;
            if (!Int32.TryParse(forwardedCountValue, out forwardedCount))
            {
                return 0;
            }

            return forwardedCount;
        }

        private void SetForwardCount(HttpRequestMessage request, int count)
        {
            // Removing first leaves exactly one value, since Add would otherwise append to an
            // existing header.
            request.Headers.Remove("GUS-Forward-Count");
            request.Headers.Add("GUS-Forward-Count", count.ToString());
        }

        /// <summary>
        /// With no configured proxy, the default handler is returned. Otherwise the configured
        /// address and credentials are applied, with default credentials used when none are set.
        /// Any exception while building, such as an address that is not a valid URI, is logged and
        /// a plain default handler is returned instead.
        /// </summary>
        private WebRequestHandler GetWebRequestHandler()
        {
            var webRequestHandler = new WebRequestHandler();
            var webProxy = this._webProxy.GetWebProxy();

            if (webProxy == null)
            {
                return webRequestHandler; // use global proxy
            }

            try
            {
                var proxy = new System.Net.WebProxy
                {
                    Address = new Uri(webProxy.Address),
                    BypassProxyOnLocal = false,
                };

                if (webProxy.UserCredentials == null)
                {
                    proxy.UseDefaultCredentials = true;
                }
                else
                {
                    proxy.UseDefaultCredentials = false;
                    proxy.Credentials = new NetworkCredential(webProxy.UserCredentials.Username, webProxy.UserCredentials.Password);
                }

                webRequestHandler.Proxy = proxy;
                webRequestHandler.PreAuthenticate = true;

                return webRequestHandler;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to set Web Proxy");
                return new WebRequestHandler();
            }
        }

        private HttpClient GetHttpClient()
        {
            var certificateValidator = new CertificateValidator(_logHelperFactory);

            // get HttpClient with custom proxy
            var webRequestHandler = GetWebRequestHandler();
            // The callback reads UseMainAsProxy on each certificate validation, so it follows the
            // current setting rather than the one in force when the client was created.
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
                if (_webProxy.UseMainAsProxy())
                {
                    _logger.TraceDebug("Validating request proxy...");
                    var senderAuthority = GetAuthority(sender);

                    // Because we are using WebApi on multiple port it will be necessary to cover diferent case scenario depending on ports
                    // We do not know here the used ports because there will be forwarded to main with the request 
                    var proxyHostNames = this._webProxy.GetProxyHostNames();
                    foreach (var proxyHostName in proxyHostNames)
                    {
                        // A match needs the sender authority to end with the proxy host name plus
                        // the HTTPS Web API port, compared without regard to case. For example,
                        // authority p:N matches host p when N is that port. Otherwise the check
                        // falls through to CertificateValidator.
                        var isValid = senderAuthority.EndsWith($"{proxyHostName}:{GlobalConstants.GetHttpsWebApiPort()}", StringComparison.InvariantCultureIgnoreCase);
                        if (isValid)
                        {
                            _logger.TraceDebug($"Valid proxy detected %%({senderAuthority})%%");
                            return true;
                        }
                    }
                }

                // next default (most common) case
                return certificateValidator.ValidateCertificateHandler(sender, certificate, errors);
            };

            return new HttpClient(webRequestHandler, true);
        }

        private readonly ILogHelperFactory _logHelperFactory;
        private readonly ILoggerHelper _logger;
        private readonly TelroTo.Web.Proxy.IWebProxy _webProxy;

    }
}
