using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Proxies;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// AuthenticateService is used to query the online service for authentication reason.
    /// </summary>
    public class AuthenticateService : ExternalServiceBase, IAuthenticateService
    {
        /// <summary>
        /// Name of the configuration entry that holds the authentication endpoint address.
        /// </summary>
        private readonly string _appConfigUrl = "AuthenticateUrl";
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Cast to the concrete AuthenticateProxy, so ExternalProxy must always hold one; the
        /// constructor is the only place that assigns it here.
        /// </summary>
        protected IAuthenticateProxy Proxy => (AuthenticateProxy)ExternalProxy;
       
        /// <summary>
        ///     Get or Set Authentication Information
        /// </summary>
        public Business.Model.AuthInformation AuthInformation
        {
            // Maps a fresh copy on every read, so changing the returned object does not change
            // what the proxy holds; assign the property again to change it.
            get
            {
                if(Proxy.AuthInformation != null)
                {
                    return _mappingHelper.Map<Models.AuthInformation, Business.Model.AuthInformation>(Proxy.AuthInformation);
                }
                return null;
            }
            // A null value clears the proxy's information instead of being mapped.
            set => Proxy.AuthInformation = value != null ? _mappingHelper.Map<Business.Model.AuthInformation, Models.AuthInformation>(value) : null;            
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public AuthenticateService(IMappingHelper mappingHelper, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, OnlineServiceToken token,
            Dictionary<string, string> headerDictionary, Uri proxyBaseAddress = null, string baseUrl = null)
        {
            _mappingHelper = mappingHelper;
            // Resolves the endpoint from baseUrl before the proxy is built, since the proxy needs
            // the final address.
            var uri = GetUri(baseUrl);
            ExternalProxy = new AuthenticateProxy(registryManager, logHelperFactory, token, uri, headerDictionary, proxyBaseAddress);
        }

        /// <summary>
        ///     Asks to the external proxy to get the token
        /// </summary>
        /// <returns>The OnlineServiceToken, null if error</returns>
        public OnlineServiceToken GetToken()
        {
            // The caller must handle a null result, which means the token request failed.
            return Proxy.GetToken();
        }
        
    }
}
