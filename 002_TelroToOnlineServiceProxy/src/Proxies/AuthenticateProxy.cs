/*
 * Obtains and caches a JWT for the online service. GetToken checks the token object handed to the
 * constructor and, when it is missing or outside its validity window, posts AuthInformation as
 * JSON to the authenticate endpoint, parses the quoted string reply into a JwtSecurityToken and
 * stores it back in that same object, so callers sharing it see the new token. Server certificates
 * are checked through CertificateValidator.
 */
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Resources;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using System.IdentityModel.Tokens;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    /// <summary>
    /// Authentication Proxy for OnlineService
    /// </summary>
    internal class AuthenticateProxy : ExternalProxyBase,  IAuthenticateProxy
    {
        #region Constants
        private const string GetTokenUrl = "api/v3/Authenticate";
        #endregion

        #region Properties
        /// <summary>
        /// Must be set before GetToken needs a fresh token, since it is the body that gets posted.
        /// </summary>
        public AuthInformation AuthInformation { get; set; }
        private readonly OnlineServiceToken _token;
        #endregion

        #region Constructors
        public AuthenticateProxy(IRegistryManager registryManager, ILogHelperFactory logHelperFactory, OnlineServiceToken oldToken, Uri baseAddress, Dictionary<string, string> headerDictionary,  Uri proxyBaseAddress = null, string languageCode = "EN", TimeSpan? timeout = null)
            : base(registryManager, logHelperFactory, headerDictionary)
        {
            _token = oldToken;
            BaseAddress = baseAddress;
            ProxyBaseAddress = proxyBaseAddress;
            LanguageCode = languageCode;
            // Requests wait up to 20 minutes unless a timeout is given.
            Timeout = timeout ?? TimeSpan.FromMinutes(20);
        }
        #endregion

        #region Public Methods
        public OnlineServiceToken GetToken()
        {
            if (!IsTokenValid())
            {
                try
                {
                    var newToken = GetTokenWithPost(AuthInformation);                    
                    // Parsing happens inside the try, so a malformed reply is reported as a
                    // connection failure too.
                    _token.Token = new JwtSecurityToken(newToken);
                    return _token;
                }
                catch (Exception)
                {
                    //Transform all unhandled exceptions in a custom exception that can be handled by our system. 
                    throw new CustomException(CommonResources.CannotConnectToServer, new CustomFault(CommonResources.CannotConnectToServer));
                }
            }
            return _token;
        }
        #endregion

        #region Protected Methods
        protected override HttpClient CreateHttpClient()
        {
            var webRequestHandler = new WebRequestHandler();
            var certificateValidator = new CertificateValidator(_logHelperFactory);
            // Each server certificate is judged by CertificateValidator from the sender,
            // certificate and policy errors; the chain is not passed on.
            webRequestHandler.ServerCertificateValidationCallback += (sender, certificate, chain, errors) =>
            {
                return certificateValidator.ValidateCertificateHandler(sender, certificate, errors);
            };
            Client = new HttpClient(webRequestHandler);
            return Client;
        } 
        #endregion

        #region Private methods
        private string GetTokenWithPost(AuthInformation authInformation)
        {
            var authInformationContent = new ObjectContent<AuthInformation>(authInformation, new JsonMediaTypeFormatter());

            var result = Post<string>(GetTokenUrl, authInformationContent);
            if (!string.IsNullOrWhiteSpace(result))
            {
                // The reply arrives as a JSON string, so surrounding quotes are removed: "abc"
                // becomes abc. A null or blank reply is returned as it is.
                result = result.Trim('"');
            }
            return result;
        }

        private bool IsTokenValid()
        {
            // Lifted comparisons on null give false, so a missing token object or token counts as
            // invalid; otherwise it is valid when ValidFrom <= now <= ValidTo, so a ValidTo one
            // second ago forces a new request.
            return (_token?.Token?.ValidFrom <= DateTime.UtcNow && _token?.Token?.ValidTo >= DateTime.UtcNow) ? true : false;
        }
        #endregion
    }
}
