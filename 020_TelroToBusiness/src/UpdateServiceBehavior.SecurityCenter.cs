using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Lantedor.Sdk;
using TelroTo.Business.Authentication.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Storage;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;

namespace TelroTo.Business
{
    /// <summary>
    /// The Security Center integration: its users sign in with the web token that its directory
    /// gave them, and its installers report here; what is asked of the Security Center goes to its
    /// directory through the SDK, the licence refresh and the system verification to the online
    /// service.
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        /// <summary>
        /// What a Security Center user is granted: the notifications, and the routes of its
        /// installers and of Security Center Compact.
        /// </summary>
        private static readonly string[] SecurityCenterPrivileges = { "Api/Notifications", "Api/SecurityCenterCompact", "Api/SecurityCenterInstaller" };

        /// <summary>
        /// The directory's account whose password is the Server Admin password.
        /// </summary>
        private const string ServerAdminUserName = "Admin";

        #region Security Center integration

        /// <summary>
        /// The user of the token with the Security Center privileges, when the directory gave it;
        /// null when refused. Throws ScGusIntegrationDisabledException when the integration is
        /// disabled.
        /// </summary>
        public ClaimsIdentity Authenticate(string securityCenterWebToken)
        {
            if (_settings.Read(settings => settings.IsScGusIntegrationDisabled))
            {
                throw new ScGusIntegrationDisabledException(CommonResources.STE_MESSAGE_AUTHENTICATION_SC_GUS_INTEGRATION_IS_DISABLED);
            }

            var directory = _settings.GetSecurityCenterDirectory();
            var userName = string.IsNullOrWhiteSpace(directory) ? null : new Engine().GetWebTokenUserName(directory, securityCenterWebToken);
            if (string.IsNullOrEmpty(userName))
            {
                _logger.TraceWarning($"A Security Center web token was refused by the directory {directory}.");
                return null;
            }

            var claims = SecurityCenterPrivileges.Select(privilege => new Claim(PrivilegeClaimType, privilege)).ToList();
            claims.Add(new Claim(ClaimTypes.Name, userName));
            return new ClaimsIdentity(claims, "SecurityCenter");
        }

        /// <summary>
        /// Logs on to the Security Center directory with the stored Server Admin password; a
        /// failure goes under the SecurityCenterCredentials code.
        /// </summary>
        public void ValidateAllCredentials(Dictionary<int, string> errors)
        {
            try
            {
                LogOnServerAdmin(Unprotect(_settings.Read(settings => settings.ServerAdminPassword)));
            }
            catch (ValidationException exception)
            {
                errors[exception.ErrorCode] = exception.Message;
            }
        }

        /// <summary>
        /// Null until the online service refreshes the licence.
        /// </summary>
        public DateTime? GetLatestSuccessfulLicenseRefresh()
        {
            return _settings.Read(settings => settings.LatestSuccessfulLicenseRefresh);
        }

        public void ScInstallationComplete()
        {
            ScInstallationComplete(new ScInstallationArguments());
        }

        /// <summary>
        /// Records the installation and the options the installer gives (Server Admin password,
        /// collection policy, automatic checks, Security Center sign-in), reads the installed
        /// products again and, after a successful installation, refreshes the licence.
        /// </summary>
        public void ScInstallationComplete(ScInstallationArguments arguments)
        {
            _settings.Update(settings =>
            {
                settings.LastInstallation = new StoredInstallation { Timestamp = DateTime.Now, InstallationError = arguments.InstallationError };
                settings.ServerAdminPassword = arguments.IsPasswordSet && !string.IsNullOrEmpty(arguments.Password) ? Protect(arguments.Password) : settings.ServerAdminPassword;
                settings.IsBackgroundCheckDisabled = arguments.CheckForUpdates.HasValue ? !arguments.CheckForUpdates.Value : settings.IsBackgroundCheckDisabled;
                settings.IsScGusIntegrationDisabled = arguments.IsScGusIntegrationEnabled.HasValue ? !arguments.IsScGusIntegrationEnabled.Value : settings.IsScGusIntegrationDisabled;
            });
            if (arguments.CollectionPolicy.HasValue)
            {
                UpdateSecurityCenterAdditionalInformation(new Dictionary<string, string> { { SecurityCenterInstallationOptions.CollectionPolicy.ToString(), arguments.CollectionPolicy.Value.ToString() } });
            }

            _logger.TraceInformation($"Security Center installation completed: {arguments.InstallationError}.");
            ReadProductsAgain();
            if (arguments.InstallationError == InstallationErrorCode.None)
            {
                RefreshLicense();
            }
        }

        /// <summary>
        /// Records the add-on's installation and its automatic checks option, and reads the
        /// installed products again.
        /// </summary>
        public void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments)
        {
            _settings.Update(settings =>
            {
                settings.LastInstallation = new StoredInstallation { Timestamp = DateTime.Now, InstallationError = arguments.InstallationError };
                settings.IsBackgroundCheckDisabled = arguments.CheckForUpdates.HasValue ? !arguments.CheckForUpdates.Value : settings.IsBackgroundCheckDisabled;
            });
            _logger.TraceInformation($"Software installation completed: {arguments.InstallationError}.");
            ReadProductsAgain();
        }

        /// <summary>
        /// Where the Security Center clients reach the main update service: the HTTPS addresses of
        /// this one (as the request reached it, its server addresses, its machine name) with its
        /// certificate; a slave gives its main update service's address.
        /// </summary>
        public MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri)
        {
            var port = GlobalConstants.GetHttpsWebApiPort();
            if (GetGusType() == GusType.Slave)
            {
                return new MasterGusEndpoints { Endpoints = new[] { new MasterGusEndpoint { ConnectionString = new UriBuilder(Uri.UriSchemeHttps, GetMasterAddress(), port).Uri.ToString() } } };
            }

            var hosts = new[] { requestUri?.Host }.Concat(GetServerAddresses().Select(address => address.Address)).Concat(new[] { GetGusMachineName() });
            var certificate = string.IsNullOrEmpty(GetGusCertificateThumbprint()) ? null : GusCertificateHelper.TryGetGusCertificate(GetGusCertificateThumbprint());
            return new MasterGusEndpoints
            {
                Endpoints = hosts.Where(host => !string.IsNullOrWhiteSpace(host)).Distinct(StringComparer.OrdinalIgnoreCase)
                    .Select(host => new MasterGusEndpoint { ConnectionString = new UriBuilder(Uri.UriSchemeHttps, host, port).Uri.ToString() }).ToList(),
                ThumbprintSha256 = certificate?.GetCertificateThumbprintSha256(),
                ServerCertificate = certificate?.Export(X509ContentType.Cert)
            };
        }

        /// <summary>
        /// Keeps the options for the next Security Center installations, over those given before.
        /// </summary>
        public void UpdateSecurityCenterAdditionalInformation(Dictionary<string, string> additionalInformation)
        {
            _settings.Update(settings =>
            {
                foreach (var information in additionalInformation ?? new Dictionary<string, string>())
                {
                    settings.SecurityCenterAdditionalInformation[information.Key] = information.Value;
                }
            });
        }

        /// <summary>
        /// The main update service verifies its system with the online service by signing in as
        /// the system; the result is kept.
        /// </summary>
        public void VerifySystem()
        {
            var errorCode = SystemVerificationErrorCodes.Success;
            if (GetGusType() != GusType.Master)
            {
                errorCode = SystemVerificationErrorCodes.Not_Main;
            }
            else
            {
                try
                {
                    _onlineSession.Verify();
                }
                catch (CustomException exception)
                {
                    _logger.TraceWarning(exception, "The system could not be verified.");
                    errorCode = exception.Message == CommonResources.STE_MESSAGE_SYSTEM_COULD_NOT_BE_VERIFIED ? SystemVerificationErrorCodes.Couldnt_Verify_System : SystemVerificationErrorCodes.Server_Error;
                }
            }

            _settings.Update(settings => settings.SystemVerificationResult = new SystemVerificationResult
            {
                IsSystemVerified = errorCode == SystemVerificationErrorCodes.Success,
                ErrorCode = errorCode,
                Timestamp = DateTime.UtcNow
            });
        }

        public SystemVerificationResult GetSystemVerificationResult()
        {
            return _settings.Read(settings => settings.SystemVerificationResult) ?? new SystemVerificationResult { ErrorCode = SystemVerificationErrorCodes.Never_Verified };
        }

        #endregion

        /// <summary>
        /// The Server Admin password of the configuration is kept once the directory accepts it.
        /// </summary>
        private void SaveServerAdminPassword(SecurityCenterCredentials credentials)
        {
            LogOnServerAdmin(credentials.ServerAdminPassword);
            _settings.Update(settings => settings.ServerAdminPassword = Protect(credentials.ServerAdminPassword));
        }

        /// <summary>
        /// Throws ValidationException (SecurityCenterCredentials) when the directory is unknown or
        /// refuses the password.
        /// </summary>
        private void LogOnServerAdmin(string password)
        {
            var directory = _settings.GetSecurityCenterDirectory();
            if (string.IsNullOrWhiteSpace(directory))
            {
                throw new ValidationException((int)ConfigurationErrors.SecurityCenterCredentials, CommonResources.STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED);
            }

            if (string.IsNullOrEmpty(password) || !new Engine().LogOn(directory, ServerAdminUserName, password))
            {
                throw new ValidationException((int)ConfigurationErrors.SecurityCenterCredentials, CommonResources.STE_MESSAGE_AUTHENTICATION_INVALID_CREDENTIALS);
            }
        }

        /// <summary>
        /// After an installation: the updates that the installed versions no longer need are
        /// dropped and the products are sent on.
        /// </summary>
        private void ReadProductsAgain()
        {
            try
            {
                DropInstalledUpdates();
                RaiseProducts();
            }
            catch (Exception exception)
            {
                _logger.TraceWarning(exception, "The installed products were not read again.");
            }
        }

        /// <summary>
        /// Asks the online service for the licence of the installed Security Center; a refusal is
        /// logged and leaves the date of the last refresh as it was.
        /// </summary>
        private void RefreshLicense()
        {
            try
            {
                var version = GetProducts(product => product.IdEquals(ProductIds.SecurityCenter)).FirstOrDefault()?.Version;
                _onlineSession.Call(service => service.GetScRefreshedLicense(new RefreshScLicenseRequest
                {
                    SystemId = _settings.Options.SecurityCenterSystemId,
                    InstalledVersion = version?.ToString()
                }));
                _settings.Update(settings => settings.LatestSuccessfulLicenseRefresh = DateTime.Now);
                _logger.TraceInformation("The licence was refreshed.");
            }
            catch (Exception exception) when (exception is LicenseRefreshNotSupported || exception is LicenseRefreshNotNeededException || exception is CustomException)
            {
                _logger.TraceWarning(exception, "The licence was not refreshed.");
            }
        }

        private static string Unprotect(string protectedSecret)
        {
            return protectedSecret == null ? null : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedSecret), null, DataProtectionScope.LocalMachine));
        }
    }
}
