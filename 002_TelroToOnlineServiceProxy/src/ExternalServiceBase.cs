/*
 * Base for services that wrap one external proxy: subclasses set ExternalProxy, and this class
 * forwards disposal and URL queries to it. GetUri returns null instead of throwing when the string
 * is not an absolute URI.
 */
using System;
using TelroTo.OnlineServiceProxy.Proxies;

namespace TelroTo.OnlineServiceProxy
{
    public abstract class ExternalServiceBase : IExternalServiceBase
    {
        protected IExternalProxyBase ExternalProxy { get; set; }

        public void Dispose()
        {
            ExternalProxy?.Dispose();
        }

        public string GetBaseUrl()
        {
            return ExternalProxy.GetBaseUrl();
        }

        public string GetUrlForwardedToProxy()
        {
            return ExternalProxy.GetAddressForwardedToProxy();
        }

        protected Uri GetUri(string baseUrl)
        {
            Uri uri;
            return !Uri.TryCreate(baseUrl, UriKind.Absolute, out uri) ? null : uri;
        }
    }
}
