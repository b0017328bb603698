/*
 * Adds to ProxyBase the pieces shared by external service proxies. These are configured default
 * headers, a Bearer authorization header built from a token, and absolute-URI accessors for the
 * base address and for the address forwarded to a proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public abstract class ExternalProxyBase : ProxyBase, IExternalProxyBase
    {
        private const string AuthenticationHeaderScheme = "Bearer";
        /// <summary>
        /// Starts as proxyOptions.Headers and can be replaced through the public setter;
        /// SetClientHeader reads it on each call.
        /// </summary>
        public IDictionary<string, string> HeaderDictionary { get; set; }

        protected ExternalProxyBase(
            ILogHelperFactory logHelperFactory,
            ProxyOptions proxyOptions) : base(logHelperFactory, proxyOptions)
        {
            HeaderDictionary = proxyOptions.Headers;
        }

        public string GetBaseUrl()
        {
            return GetBaseUriAddress().AbsoluteUri;
        }

        public string GetAddressForwardedToProxy()
        {
            var url = GetUrlFowardedToProxy();

            // Returns null when no forwarded URL exists instead of reading AbsoluteUri on null.
            return url == null ? null : url.AbsoluteUri;
        }

        public void Authenticate(Token token)
        {
            if (token == null)
            {
                Logger.TraceError(CommonResources.STE_TOKEN_MISSING);
                throw new CustomException(CommonResources.STE_TOKEN_MISSING, new CustomFault(CommonResources.STE_TOKEN_MISSING));
            }

            // The header value is the token's RawToken.RawData, or an empty string when RawToken
            // is null. The token itself is known to be non-null at this point.
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(AuthenticationHeaderScheme, token?.RawToken != null?token.RawToken.RawData: string.Empty);
        }

        protected void SetClientHeader()
        {
            if (HeaderDictionary != null && HeaderDictionary.Any())
            {
                try
                {
                    // The try wraps the whole loop, so the first header that fails ends it.
                    // Headers set before it remain, later ones are skipped, and only a warning is
                    // logged.
                    foreach (var header in HeaderDictionary)
                    {
                        SetHeader(header.Key, header.Value);
                    }
                }
                catch (Exception e)
                {
                    Logger.TraceWarning(e, CommonResources.STE_EXTERNAL_PROXY_SET_CLIENT_HEADER);
                }
            }
        }
    }
}
