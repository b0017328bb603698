/*
 * Checks network reachability in two independent ways. One sends HTTP GETs to a list of URLs,
 * either directly or through a configured proxy site. The other pings the IPv4 addresses of a list
 * of host names. Both checks try their targets in order, swallow per-target failures and return
 * true at the first success, or false when none succeed or the list is empty. Its HttpClient
 * accepts a server certificate only when standard TLS validation reports no policy errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models.Helper;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    internal class NetworkProxy : ProxyBase, INetworkProxy
    {
        private const string FormatKey = "format";
        private const string FormatValue = "json";

        public NetworkProxy(ILogHelperFactory logHelperFactory, NetworkProxyOptions networkProxyOptions)
            : base(logHelperFactory, networkProxyOptions)
        {
            if (networkProxyOptions == null) throw new ArgumentNullException();
        }

        public bool HttpConnectionCheck(IEnumerable<string> urls)
        {
            foreach (var url in urls)
            {
                try
                {
                    // With no proxy address the URL goes through the base Get. Otherwise
                    // GetThroughProxy rewrites it to the proxy site and adds X-Forwarded-*
                    // headers.
                    var response = ProxyBaseAddress == null ? Get(url, null) : GetThroughProxy(new Uri(url));
                    // A non-success status only moves on to the next URL. Any exception, including
                    // a malformed URL or a failed request, is swallowed the same way.
                    if (!response.IsSuccessStatusCode)
                    {
                        response.Dispose();
                        continue;
                    }
                    response.Dispose();
                    return true;
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// The URL as a path of the proxy site, which forwards it to the server that the
        /// X-Forwarded-* headers name: the URL's own, where Get would name BaseAddress's.
        /// </summary>
        private HttpResponseMessage GetThroughProxy(Uri uri)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(ProxyBaseAddress, uri.PathAndQuery));
            request.Headers.Add("X-Forwarded-Host", uri.Host);
            request.Headers.Add("X-Forwarded-Port", uri.Port.ToString());
            request.Headers.Add("X-Forwarded-Proto", uri.Scheme);
            // .Result blocks the calling thread until the response arrives.
            return Client.SendAsync(request).Result;
        }

        public bool Ping(IEnumerable<string> hosts, TimeSpan timeout)
        {
            // Host names are resolved up front, so hosts that fail to resolve are dropped before
            // any ping is sent.
            var addresses = Resolve(hosts).ToList();
            if (addresses.Any())
            {
                var ping = new Ping();
                // Each ping sends this 32-byte payload with DontFragment set and waits up to the
                // timeout cast to whole milliseconds, so 1.9 ms becomes 1.
                var buffer = new byte[32];
                var pingOptions = new PingOptions {DontFragment = true};
                foreach (var address in addresses)
                {
                    try
                    {
                        var pingResponse = ping.Send(address.MapToIPv4(), (int)timeout.TotalMilliseconds, buffer, pingOptions);
                        if (pingResponse != null && pingResponse.Status == IPStatus.Success)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }

                ping.Dispose();
            }

            return false;
        }

        private static IEnumerable<IPAddress> Resolve(IEnumerable<string> hostNames)
        {
            var addresses = new List<IPAddress>();

            foreach (var hostName in hostNames)
            {
                try
                {
                    var hostAddresses =
                        Dns.GetHostEntry(hostName).AddressList.Where(x => x.AddressFamily == AddressFamily.InterNetwork);
                    addresses.AddRange(hostAddresses);
                }
                catch
                {
                }
            }

            return addresses;
        }

        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = GetWebRequestHandler();
            // Unlike AuthenticationProxy, no custom validator is consulted, and only
            // SslPolicyErrors.None is accepted.
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
                errors == SslPolicyErrors.None;

            // Passing true makes the client dispose the handler when the client itself is
            // disposed.
            var proxyHttpClient = new HttpClient(webRequestHandler, true);
            return proxyHttpClient;
        }
    }
}
