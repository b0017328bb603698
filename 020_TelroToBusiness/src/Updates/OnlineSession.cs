using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Exceptions;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;

namespace TelroTo.Business.Updates
{
    /// <summary>
    /// Calls the online update service with a token of this system: taken at the first call,
    /// refreshed once expired or refused, taken anew when the refresh is refused too. An online
    /// service that is down or refuses the token fails the call with a CustomException, whose
    /// message the API reports.
    /// </summary>
    public class OnlineSession
    {
        private readonly object _lock = new object();
        private readonly ILoggerHelper _logger;
        private readonly Func<IAuthenticationService> _authenticationService;
        private readonly Func<Token, IUpdateWebService> _updateWebService;
        private readonly string _securityCenterSystemId;
        private Token _token;

        public OnlineSession(ILogHelperFactory logHelperFactory, Func<IAuthenticationService> authenticationService, Func<Token, IUpdateWebService> updateWebService,
            string securityCenterSystemId)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(OnlineSession));
            _authenticationService = authenticationService;
            _updateWebService = updateWebService;
            _securityCenterSystemId = securityCenterSystemId;
        }

        public T Call<T>(Func<IUpdateWebService, T> call)
        {
            try
            {
                try
                {
                    return CallWith(GetToken(false), call);
                }
                catch (ProxyHttpException exception) when (exception.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return CallWith(GetToken(true), call);
                }
            }
            catch (ProxyHttpException exception)
            {
                var message = exception.StatusCode == HttpStatusCode.Unauthorized || exception.StatusCode == HttpStatusCode.Forbidden
                    ? CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED
                    : CommonResources.CannotConnectToServer;
                _logger.TraceWarning(exception, $"The online update service failed ({exception.StatusCode}).");
                throw new CustomException(message, new CustomFault(message));
            }
        }

        private T CallWith<T>(Token token, Func<IUpdateWebService, T> call)
        {
            using (var updateWebService = _updateWebService(token))
            {
                return call(updateWebService);
            }
        }

        private Token GetToken(bool refused)
        {
            lock (_lock)
            {
                if (_token == null)
                {
                    _token = Authenticate();
                }
                else if (refused || _token.RawToken == null || (_token.RawToken.ValidTo != DateTime.MinValue && _token.RawToken.ValidTo <= DateTime.UtcNow))
                {
                    _token = Refresh(_token.RefreshToken) ?? Authenticate();
                }

                return _token;
            }
        }

        /// <summary>
        /// The system and this machine, by their id and the hashes of their id and name.
        /// </summary>
        private Token Authenticate()
        {
            using (var authenticationService = _authenticationService())
            {
                return authenticationService.GetToken(new GetTokenRequest
                {
                    SecurityCenterSystemId = _securityCenterSystemId,
                    SecurityCenterSystemIdHash = Hash(_securityCenterSystemId),
                    MachineNameHash = Hash(Environment.MachineName)
                });
            }
        }

        private Token Refresh(string refreshToken)
        {
            try
            {
                using (var authenticationService = _authenticationService())
                {
                    return string.IsNullOrEmpty(refreshToken) ? null : authenticationService.GetToken(new GetRefreshedTokenRequest { RefreshToken = refreshToken });
                }
            }
            catch (WebServiceException exception)
            {
                _logger.TraceDebug(exception, "The token was not refreshed.");
                return null;
            }
        }

        private static string Hash(string text)
        {
            using (var sha256 = SHA256.Create())
            {
                return text == null ? null : BitConverter.ToString(sha256.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
        }
    }
}
