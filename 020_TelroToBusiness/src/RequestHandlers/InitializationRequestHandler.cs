/*
 * Handles the four first-time set-up requests. Each handler first calls RequireGusType to check
 * that the service runs in the expected mode and that the step was not done yet. It then validates
 * the caller's credentials, and only after that changes any state. The password handlers pass the
 * new password to PasswordStore.Initialize, which applies its own policy. The enrollment handlers
 * store the main update service address and run AutoEnroll, resetting the initialized flag if that
 * fails. Every failure reaches the caller as an exception and is not logged here.
 */
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk;
using TelroTo.Business.Authentication;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Storage;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Core;

namespace TelroTo.Business.RequestHandlers
{
    /// <summary>
    /// The first set-up of the update service from its sign-in page: the password of the main
    /// update service (for a Config Tool user of the Security Center directory) or of a standalone
    /// one (for an administrator of the machine), and the enrollment of a slave with its main
    /// update service. Failures are the exceptions the callers tell apart.
    /// </summary>
    public class InitializationRequestHandler :
        IRequestHandler<InitializeMasterPasswordRequest>,
        IRequestHandler<InitializeStandalonePasswordRequest>,
        IRequestHandler<InitializeMasterEnrollmentRequest>,
        IRequestHandler<InitializeStandaloneEnrollmentRequest>
    {
        private readonly SettingsStore _settings;
        private readonly PasswordStore _passwords;
        private readonly ILoggerHelper _logger;
        private readonly IUpdateServiceBehavior _updateServiceBehavior;

        public InitializationRequestHandler(SettingsStore settings, PasswordStore passwords, ILogHelperFactory logHelperFactory, IUpdateServiceBehavior updateServiceBehavior)
        {
            _settings = settings;
            _passwords = passwords;
            _updateServiceBehavior = updateServiceBehavior;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(InitializationRequestHandler));
        }

        public Task HandleAsync(InitializeMasterPasswordRequest request, CancellationToken cancellationToken)
        {
            // Mode and initialization are checked before the Config Tool logon, so a wrong mode
            // never contacts the directory.
            RequireGusType(GusType.Master, _passwords.IsSet);
            ValidateConfigToolUser(request.ConfigToolUsername, request.ConfigToolUserPassword);
            // PasswordStore.Initialize checks again under its own lock, so a concurrent request
            // that set the password in between still gets AlreadyInitializedException.
            _passwords.Initialize(request.Password);
            _logger.TraceInformation($"The password was initialized by the Config Tool user {request.ConfigToolUsername}.");
            return Task.CompletedTask;
        }

        public Task HandleAsync(InitializeStandalonePasswordRequest request, CancellationToken cancellationToken)
        {
            RequireGusType(GusType.Standalone, _passwords.IsSet);
            ValidateWindowsUser(request.DomainUsername, request.DomainUserPassword);
            _passwords.Initialize(request.Password);
            _logger.TraceInformation($"The password was initialized by the Windows user {request.DomainUsername}.");
            return Task.CompletedTask;
        }

        public Task HandleAsync(InitializeMasterEnrollmentRequest request, CancellationToken cancellationToken)
        {
            // For a slave the initialized state is the settings flag, not the password store.
            RequireGusType(GusType.Slave, _settings.Read(settings => settings.IsEnrollmentInitialized));
            ValidateConfigToolUser(request.ConfigToolUsername, request.ConfigToolUserPassword);
            InitializeEnrollment(request);
            return Task.CompletedTask;
        }

        public Task HandleAsync(InitializeStandaloneEnrollmentRequest request, CancellationToken cancellationToken)
        {
            RequireGusType(GusType.Slave, _settings.Read(settings => settings.IsEnrollmentInitialized));
            ValidateWindowsUser(request.DomainUsername, request.DomainUserPassword);
            InitializeEnrollment(request);
            return Task.CompletedTask;
        }

        private void RequireGusType(GusType gusType, bool alreadyInitialized)
        {
            // The mode check comes first, so a service in the wrong mode reports
            // InvalidGusModeException even when it is already initialized.
            if (_settings.GetGusType() != gusType)
            {
                throw new InvalidGusModeException(CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_INVALID_GUS_MODE);
            }

            if (alreadyInitialized)
            {
                throw new AlreadyInitializedException(CommonResources.STE_MESSAGE_FAILED_TO_INITIALIZE_GUS_PASSWORD_ALREADY_SET);
            }
        }

        /// <summary>
        /// The slave enrolls with the main update service given (or the one it knows); when it
        /// can't, the enrollment stays to be initialized.
        /// </summary>
        private void InitializeEnrollment(InitializeEnrollmentRequest request)
        {
            _settings.Update(settings =>
            {
                // A blank address keeps the stored one; a given one is trimmed, so " host:1234 "
                // is stored as "host:1234".
                settings.MasterAddress = string.IsNullOrWhiteSpace(request.MainGusAddress) ? settings.MasterAddress : request.MainGusAddress.Trim();
                // The address and the flag are saved before AutoEnroll runs, so the settings
                // already hold them during that call.
                settings.IsEnrollmentInitialized = true;
            });
            try
            {
                _updateServiceBehavior.AutoEnroll();
            }
            catch
            {
                // Only the flag is rolled back, and the new address stays stored; the rethrow
                // passes the original exception to the caller.
                _settings.Update(settings => settings.IsEnrollmentInitialized = false);
                throw;
            }

            _logger.TraceInformation($"The enrollment with {_settings.GetMasterAddress()} was initialized.");
        }

        /// <summary>
        /// Logs on to the Security Center directory.
        /// </summary>
        private void ValidateConfigToolUser(string userName, string password)
        {
            // A blank directory fails as unreachable before any logon is tried.
            var directory = _settings.GetSecurityCenterDirectory();
            if (string.IsNullOrWhiteSpace(directory))
            {
                throw new ScDirectoryUnreachableException(CommonResources.STE_CONFIG_TOOL_CREDENTIALS_VALIDATION_FAILED);
            }

            // A new Engine is made for each check; a false result means the directory refused the
            // credentials.
            if (!new Engine().LogOn(directory, userName, password))
            {
                throw new InvalidConfigToolUserException(CommonResources.STE_MESSAGE_INVALID_CONFIG_TOOL_USER);
            }
        }

        private static void ValidateWindowsUser(string userName, string password)
        {
            // IsAdministrator drops any DOMAIN\ prefix and returns false for a blank name, an
            // unknown account or one outside the administrators.
            if (!WindowsAccounts.IsAdministrator(userName, password))
            {
                throw new InvalidWindowsUserException(CommonResources.STE_MESSAGE_INVALID_WINDOWS_USER);
            }
        }
    }
}
