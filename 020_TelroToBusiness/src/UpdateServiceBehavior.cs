/*
 * Holds the update service's settings, its password sign-in and the reading and saving of its
 * configuration, keeping all of it in the settings and password stores. Each getter reads through
 * the settings store's Read callback and each change goes through its Update callback, so every
 * call sees what is stored at that moment rather than a cached copy. Authenticate checks the
 * single password and builds a claims identity from a fixed privilege list. SetConfiguration
 * applies each given part of a configuration on its own, turning the validation errors of a part
 * into a code-to-message map so the other parts still go through.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using TelroTo.Business.Authentication;
using TelroTo.Business.Authentication.Exceptions;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.SignalRProxy;
using TelroTo.Business.Storage;
using TelroTo.Business.Updates;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Core;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;
using WebProxy = TelroTo.Business.Model.WebProxy;

namespace TelroTo.Business
{
    /// <summary>
    /// The update service behind the web proxy. Its state lives in the data folder: the settings
    /// (<see cref="SettingsStore"/>), the password (<see cref="PasswordStore"/>) and the products and
    /// updates (<see cref="UpdateStore"/>). This part holds the start, the sign-in and the settings;
    /// the products and updates are in the .ProductsAndUpdates file, the downloads for peers in the
    /// .Peers file, the master and slaves in the .Slaves file, the Security Center integration in the
    /// .SecurityCenter file, the notifications and diagnostics in the .Diagnostics file.
    /// </summary>
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior
    {
        /// <summary>
        /// Claim type under which Authenticate stores each privilege, one claim per privilege, so a
        /// caller checks a privilege by this type and the privilege's text.
        /// </summary>
        public const string PrivilegeClaimType = "https://schemas.lantedor.com/gus/identity/claims/v1/privilege";

        /// <summary>
        /// What the GUS password grants: the API and the web pages, not the debug and Security
        /// Center privileges, which come with their own keys.
        /// </summary>
        private static readonly string[] PasswordPrivileges = { "Api", "Api/Diagnostics", "Api/Notifications", "Web" };

        private readonly ILoggerHelper _logger;
        private readonly SettingsStore _settings;
        private readonly PasswordStore _passwords;
        private readonly INetworkService _networkService;
        /// <summary>
        /// Delegates that build the service clients and proxies from the arguments they are called
        /// with, rather than fixed instances.
        /// </summary>
        private readonly Func<IEnumerable<string>, IGusService> _gusService;
        private readonly Func<MasterServiceOptions, IMasterService> _masterService;
        private readonly Func<SlaveServiceOptions, IEnumerable<ICertificateValidator>, ISlaveService> _slaveService;
        private readonly Func<MasterSignalRProxyOptions, IMasterSignalRProxy> _masterSignalRProxy;
        private readonly SlaveStore _slaves;
        private readonly ISlaveConnections _slaveConnections;

        public UpdateServiceBehavior(ILogHelperFactory logHelperFactory, SettingsStore settings, PasswordStore passwords, UpdateStore updates,
            IRegistryManager registryManager, Func<Token, IUpdateWebService> updateWebService, Func<IAuthenticationService> authenticationService,
            Func<IBlobService> blobService, INetworkService networkService, Func<IEnumerable<string>, IGusService> gusService, Func<MasterServiceOptions, IMasterService> masterService,
            Func<SlaveServiceOptions, IEnumerable<ICertificateValidator>, ISlaveService> slaveService, Func<MasterSignalRProxyOptions, IMasterSignalRProxy> masterSignalRProxy,
            SlaveStore slaves, ISlaveConnections slaveConnections)
        {
            // The logger is named after this class, so its entries can be told apart from those of
            // the stores and sessions.
            _logger = logHelperFactory.CreateLoggerHelper(nameof(UpdateServiceBehavior));
            _settings = settings;
            _passwords = passwords;
            _updates = updates;
            _registryManager = registryManager;
            // The Security Center system id is read from the options once, when the behavior is
            // built.
            _onlineSession = new OnlineSession(logHelperFactory, authenticationService, updateWebService, settings.Options.SecurityCenterSystemId);
            // The lambda runs each time the downloader asks for a blob service, so the
            // internet-disabled check is made at that moment: once the session reports the
            // internet disabled, the downloader gets a WebException instead of a service, without
            // being rebuilt.
            _gpackDownloader = new GpackDownloader(() => _onlineSession.IsInternetDisabled ? throw new WebException(CommonResources.CannotConnectToServer) : blobService());
            _networkService = networkService;
            _gusService = gusService;
            _masterService = masterService;
            _slaveService = slaveService;
            _masterSignalRProxy = masterSignalRProxy;
            _slaves = slaves;
            _slaveConnections = slaveConnections;
            // GusId and GetGusType read the settings store, so this has to come after _settings is
            // assigned and the store must already be usable when the behavior is built.
            _logger.TraceInformation("Update service {0} started as {1}, data in {2}", GusId, GetGusType(), settings.Options.DataFolder);
        }

        public event EventHandler GetLocalProductsAndUpdates;

        public event EventHandler SendProducts;

        /// <summary>
        /// Read from the settings on every access, so a changed id shows up at once.
        /// </summary>
        public string GusId => _settings.Read(settings => settings.GusId);

        #region Startup

        public int FirstCheckWaitTime => _settings.Options.FirstCheckWaitTime;

        public int FirstEnrollWaitTime => _settings.Options.FirstEnrollWaitTime;

        public void SaveGusCertificateThumbprint(string thumbprint)
        {
            // The thumbprint is written as given; a null clears the stored one.
            _settings.Update(settings => settings.GusCertificateThumbprint = thumbprint);
        }

        public string GetGusCertificateThumbprint()
        {
            return _settings.Read(settings => settings.GusCertificateThumbprint);
        }

        public string GetDownloadFolder()
        {
            return _settings.GetDownloadFolder();
        }

        #endregion

        #region Authentication

        /// <summary>
        /// The GUS has one password; the user name only names the caller. Null when refused.
        /// </summary>
        public ClaimsIdentity Authenticate(string userName, string password)
        {
            // Only the password decides; the user name is logged for the refusal but never
            // checked.
            if (!_passwords.Verify(password))
            {
                _logger.TraceWarning($"Sign-in of '{userName}' refused.");
                return null;
            }

            // One claim per entry of PasswordPrivileges, all of the same claim type; for example
            // the four entries give four privilege claims plus the name claim.
            var claims = PasswordPrivileges.Select(privilege => new Claim(PrivilegeClaimType, privilege)).ToList();
            // A null user name becomes an empty name, since a Claim cannot be built with a null
            // value.
            claims.Add(new Claim(ClaimTypes.Name, userName ?? string.Empty));
            // A non-empty authentication type makes the identity count as authenticated.
            return new ClaimsIdentity(claims, "Password");
        }

        /// <summary>
        /// A slave is administered from its main update service and has no password of its own.
        /// </summary>
        public bool PasswordInitializationRequired()
        {
            // True only for a main or standalone service that has no password yet; a slave never
            // asks for one.
            return GetGusType() != GusType.Slave && !_passwords.IsSet;
        }

        public void ChangeGusPassword(ChangePassword changePassword)
        {
            // The new password is passed as both the new value and its repeat, so this path asks
            // for no separate confirmation; a null request passes three nulls to the store.
            _passwords.Change(changePassword?.CurrentPassword, changePassword?.NewPassword, changePassword?.NewPassword);
        }

        public bool ValidateCurrentPassword(string currentPassword)
        {
            return _passwords.Verify(currentPassword);
        }

        public bool IsUserAdminOrDefault(string userName, string password)
        {
            // Checks only that the account is an administrator of this machine; there is no
            // default account case in this code.
            return WindowsAccounts.IsAdministrator(userName, password);
        }

        #endregion

        #region Gus

        public GusType GetGusType()
        {
            return _settings.GetGusType();
        }

        /// <summary>
        /// What the sign-in page still has to set up: the password of a main or standalone update
        /// service, the enrollment of a slave; None once done.
        /// </summary>
        public GusInitialization GetGusInitialization()
        {
            var gusType = GetGusType();
            // Done means enrolled for a slave and password set otherwise. For example a master
            // with no password gives Master, the same master once the password is set gives None,
            // and an enrolled slave gives None whatever the password store holds.
            var initialized = gusType == GusType.Slave ? _settings.Read(settings => settings.IsEnrollmentInitialized) : _passwords.IsSet;
            return new GusInitialization
            {
                MainGusAddress = GetMasterAddress(),
                GusInitializationType = initialized ? GusInitializationType.None
                    : gusType == GusType.Master ? GusInitializationType.Master
                    : gusType == GusType.Slave ? GusInitializationType.Slave : GusInitializationType.Standalone
            };
        }

        /// <summary>
        /// The settings part of the parameters; the slave lists come with the master and slaves.
        /// </summary>
        public MasterGusParameters GetMasterGusParameters()
        {
            // GetGusType and GetMasterAddress are called from inside the Read callback, so they
            // run while that read of the store is in progress.
            return _settings.Read(settings => new MasterGusParameters
            {
                IsMaster = GetGusType() == GusType.Master,
                MasterConnectionString = GetMasterAddress(),
                SecurityCenterDirectory = settings.SecurityCenterDirectory,
                UseMainAsProxy = settings.UseMainAsProxy,
                MaxRequestForwards = _settings.Options.MaxRequestForwards,
                IsScGusIntegrationDisabled = settings.IsScGusIntegrationDisabled
            });
        }

        public string GetMasterAddress()
        {
            return _settings.GetMasterAddress();
        }

        public string GetMasterGus()
        {
            return GetMasterAddress();
        }

        public string GetGusMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// The state goes to the main update service only from an enrolled slave; the main and a
        /// standalone update service have no one to tell.
        /// </summary>
        public void RaiseGusState()
        {
            // Both conditions are needed: a slave that is not yet enrolled has no main service to
            // send to.
            if (GetGusType() == GusType.Slave && _settings.Read(settings => settings.IsEnrollmentInitialized))
            {
                MasterService.SendGusState(GetGusState());
            }
        }

        #endregion

        #region Settings

        public Settings GetSettings()
        {
            // The stored flags say what is disabled and the returned ones what is enabled, so each
            // is inverted: a stored IsLocalMachineOnly of true comes back as EnableRemoteAccess
            // false.
            return _settings.Read(settings => new Settings
            {
                SecurityCenterRestPort = settings.SecurityCenterRestPort,
                DownloadFolderPath = GetDownloadFolder(),
                EnableAutomaticUpdates = !settings.IsBackgroundCheckDisabled,
                EnableRemoteAccess = !settings.IsLocalMachineOnly
            });
        }

        /// <summary>
        /// Throws ValidationException (ConfigurationErrors code) for a port or folder refused.
        /// </summary>
        public Settings SaveSettings(Settings settings)
        {
            // The port is checked first and the folder next, both before Update, so a refused
            // value throws before anything is stored and the settings are never half saved.
            if (!IsValidPort(settings.SecurityCenterRestPort))
            {
                throw new ValidationException((int)ConfigurationErrors.Port, CommonResources.STE_MESSAGE_INVALID_PORT);
            }

            // A blank path or the default folder gives null, so the stored settings stop
            // overriding the folder.
            var downloadSettings = ToDownloadSettings(settings.DownloadFolderPath);
            _settings.Update(stored =>
            {
                stored.SecurityCenterRestPort = settings.SecurityCenterRestPort;
                stored.DownloadSettings = downloadSettings;
                stored.IsBackgroundCheckDisabled = !settings.EnableAutomaticUpdates;
                stored.IsLocalMachineOnly = !settings.EnableRemoteAccess;
            });
            // Reads the stored settings back, so the caller sees what was kept, such as the
            // default folder when the path was blank.
            return GetSettings();
        }

        public ServiceUser GetServiceUser()
        {
            var username = _settings.Read(settings => settings.ServiceUsername);
            // No stored user name means the service runs under the machine's own account, reported
            // as null.
            return username == null ? null : new ServiceUser { Username = username };
        }

        /// <summary>
        /// The service runs as an administrator of this machine; throws ValidationException for
        /// another account.
        /// </summary>
        public ServiceUser SaveServiceUser(NewServiceUser serviceUser)
        {
            // A null request passes null name and password to the check.
            if (!WindowsAccounts.IsAdministrator(serviceUser?.Username, serviceUser?.Password))
            {
                throw new ValidationException((int)ConfigurationErrors.ServiceUser, CommonResources.STE_MESSAGE_INVALID_WINDOWS_USER);
            }

            // Only the user name is kept; the password served just for the administrator check.
            _settings.Update(settings => settings.ServiceUsername = serviceUser.Username);
            _logger.TraceInformation($"The service user is now {serviceUser.Username}.");
            return GetServiceUser();
        }

        /// <summary>
        /// Back to the machine's own account; false when it already runs as it.
        /// </summary>
        public bool DeleteServiceUser()
        {
            // Nothing to remove, so nothing is written.
            if (GetServiceUser() == null)
            {
                return false;
            }

            _settings.Update(settings => settings.ServiceUsername = null);
            return true;
        }

        public GusServiceUserCredentials GetGusServiceUser()
        {
            var serviceUser = GetServiceUser();
            // Carries only the user name; no password or key is set here.
            return serviceUser == null ? null : new GusServiceUserCredentials { Username = serviceUser.Username };
        }

        public DownloadSettings GetDownloadSettings()
        {
            return _settings.GetDownloadSettings();
        }

        public LogSettings GetLogSettings()
        {
            return _settings.GetLogSettings();
        }

        public IEnumerable<ServerAddress> GetServerAddresses()
        {
            // ToList builds a new list inside the read, so the caller does not enumerate the
            // stored list after the read ends; the addresses in it are the stored objects.
            return _settings.Read(settings => settings.ServerAddresses.ToList());
        }

        public IEnumerable<PeerConfiguration> GetPeerConfigurations()
        {
            // Same new-list step as the server addresses.
            return _settings.Read(settings => settings.PeerConfigurations.ToList());
        }

        public bool IsBackgroundCheckDisabled()
        {
            return _settings.Read(settings => settings.IsBackgroundCheckDisabled);
        }

        public bool GetForceDisableBackgroundCheck()
        {
            return _settings.Read(settings => settings.ForceDisableBackgroundCheck);
        }

        public bool IsLocalMachineOnly()
        {
            return _settings.Read(settings => settings.IsLocalMachineOnly);
        }

        public int GetServerAdminPort()
        {
            return _settings.Read(settings => settings.ServerAdminPort);
        }

        public WebProxy GetWebProxy()
        {
            return _settings.Read(settings => settings.WebProxy);
        }

        /// <summary>
        /// The web proxy the outgoing requests use, when one is set.
        /// </summary>
        public WebProxy GetActiveProxy()
        {
            var webProxy = GetWebProxy();
            // An unset proxy or one whose address is blank or white space counts as no proxy, so
            // the requests go direct.
            return string.IsNullOrWhiteSpace(webProxy?.Address) ? null : webProxy;
        }

        /// <summary>
        /// Applies each part of the configuration that is given; a refused part is left as it was
        /// and its message is returned under its ConfigurationErrors code.
        /// </summary>
        public Dictionary<int, string> SetConfiguration(GusConfiguration configuration)
        {
            var errors = new Dictionary<int, string>();
            // The password part is applied only when a new password is given; unlike
            // ChangeGusPassword, the repeat comes from the request, so a mismatch can be refused
            // here.
            Apply(errors, ConfigurationErrors.GusPassword, string.IsNullOrEmpty(configuration.GusPasswordChange?.NewPassword) ? null : configuration.GusPasswordChange, change =>
                _passwords.Change(change.CurrentPassword, change.NewPassword, change.NewPasswordRepeat));
            Apply(errors, ConfigurationErrors.DownloadFolder, configuration.DownloadSettings, downloadSettings =>
            {
                // With OverwriteSettings off the path is ignored and null is stored, going back to
                // the default folder.
                var validated = ToDownloadSettings(downloadSettings.OverwriteSettings ? downloadSettings.DownloadPath : null);
                _settings.Update(settings => settings.DownloadSettings = validated);
            });
            Apply(errors, ConfigurationErrors.LogFolder, configuration.LogSettings, logSettings =>
            {
                // A rooted path is demanded only when the log folder is overridden; a null path
                // counts as empty and is therefore refused.
                if (logSettings.OverwriteSettings && !Path.IsPathRooted(logSettings.LogPath ?? string.Empty))
                {
                    throw new ValidationException((int)ConfigurationErrors.LogFolder, CommonResources.STE_MESSAGE_INVALID_FOLDER_PATH);
                }

                _settings.Update(settings => settings.LogSettings = logSettings);
            });
            // The whole configuration is passed, which is never null at this point, so this part
            // always runs and always writes ServerAdminPort, even when the caller meant to change
            // nothing here.
            Apply(errors, ConfigurationErrors.Port, configuration, change =>
            {
                if (!IsValidPort(change.ServerAdminPort))
                {
                    throw new ValidationException((int)ConfigurationErrors.Port, CommonResources.STE_MESSAGE_INVALID_PORT);
                }

                _settings.Update(settings =>
                {
                    settings.ServerAdminPort = change.ServerAdminPort;
                    // For the nullable values a null keeps what is stored, so a caller can leave
                    // them out.
                    settings.IsBackgroundCheckDisabled = change.IsBackgroundCheckDisabled ?? settings.IsBackgroundCheckDisabled;
                    settings.ForceDisableBackgroundCheck = change.ForceDisableBackgroundCheck ?? settings.ForceDisableBackgroundCheck;
                    settings.IsLocalMachineOnly = change.IsLocalMachineOnly ?? settings.IsLocalMachineOnly;
                    settings.PeerConfigurations = change.PeerConfiguration ?? settings.PeerConfigurations;
                    settings.ServerAddresses = change.ServerAddresses ?? settings.ServerAddresses;
                    settings.SecurityCenterDirectory = change.SecurityCenterDirectory ?? settings.SecurityCenterDirectory;
                    settings.MasterAddress = change.MasterConnectionString ?? settings.MasterAddress;
                    // These two flags are not nullable and are always overwritten, so leaving them
                    // out sets them to false.
                    settings.IsScGusIntegrationDisabled = change.IsScGusIntegrationDisabled;
                    settings.UseMainAsProxy = change.UseMainAsProxy;
                });
            });
            // Applied only when Modify is true; otherwise the service user is left as it is.
            Apply(errors, ConfigurationErrors.ServiceUser, configuration.GusServiceUserChange?.Modify == true ? configuration.GusServiceUserChange : null, change =>
            {
                if (change.IsDefault)
                {
                    // The result is ignored: resetting an account that is already the default is
                    // not an error.
                    DeleteServiceUser();
                }
                else
                {
                    SaveServiceUser(new NewServiceUser { Username = change.Credentials?.Username, Password = change.Credentials?.Password });
                }
            });
            // The proxy part is applied only when Modify is true; SaveWebProxy throws
            // ValidationException for a malformed address, which Apply records.
            Apply(errors, ConfigurationErrors.WebProxy, configuration.WebProxyChange?.Modify == true ? configuration.WebProxyChange : null, SaveWebProxy);
            // Runs only when at least one workstation is to be added or deleted; null lists count
            // as empty.
            Apply(errors, ConfigurationErrors.Workstations, configuration.WorkstationsToAdd?.Count > 0 || configuration.WorkstationsToDelete?.Count > 0 ? configuration : null, SetWorkstations);
            Apply(errors, ConfigurationErrors.SecurityCenterCredentials, configuration.SecurityCenterCredentials?.ModifyServerAdminPassword == true ? configuration.SecurityCenterCredentials : null, SaveServerAdminPassword);
            // An empty map means every given part was accepted.
            return errors;
        }

        /// <summary>
        /// The class constraint lets a null change mean "part not given", so that part is skipped
        /// without an error entry.
        /// </summary>
        private void Apply<T>(Dictionary<int, string> errors, ConfigurationErrors part, T change, Action<T> apply) where T : class
        {
            if (change == null)
            {
                return;
            }

            // Only the four validation and password exceptions are caught; any other exception
            // leaves this method and ends SetConfiguration, with the parts before it already
            // stored.
            try
            {
                apply(change);
            }
            catch (Exception exception) when (exception is ValidationException || exception is WrongPasswordException ||
                                              exception is PasswordMismatchException || exception is PasswordPolicyException)
            {
                _logger.TraceWarning(exception, $"The {part} configuration was refused.");
                // Stored by the part's code, so the caller can show each message next to its part.
                errors[(int)part] = exception.Message;
            }
        }

        /// <summary>
        /// A proxy address must be a full URI; an empty one removes the proxy. The password is kept
        /// protected for this machine.
        /// </summary>
        private void SaveWebProxy(WebProxyChange change)
        {
            // A blank address skips the URI check, since it means removing the proxy.
            if (!string.IsNullOrWhiteSpace(change.Address) && !Uri.TryCreate(change.Address, UriKind.Absolute, out _))
            {
                throw new ValidationException((int)ConfigurationErrors.WebProxy, CommonResources.STE_MESSAGE_INVALID_WEB_PROXY_ADDRESS);
            }

            var credentialsChange = change.UserCredentialsChange;
            // Credentials keep the stored ones when not modified, even when the address changes,
            // become null when reset to default or when none are given, and otherwise hold the
            // user name with the password protected; a blank address drops the whole proxy with
            // its credentials.
            _settings.Update(settings => settings.WebProxy = string.IsNullOrWhiteSpace(change.Address) ? null : new WebProxy
            {
                Address = change.Address,
                UserCredentials = credentialsChange?.Modify != true ? settings.WebProxy?.UserCredentials
                    : credentialsChange.IsDefault || credentialsChange.Credentials == null ? null
                    : new GusServiceUserCredentials { Username = credentialsChange.Credentials.Username, Key = Protect(credentialsChange.Credentials.Password) }
            });
        }

        private static string Protect(string secret)
        {
            // The password is encrypted with the Windows data protection API in machine scope, so
            // only this machine can decrypt it, and the result is Base64 text to fit the settings.
            return secret == null ? null : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(secret), null, DataProtectionScope.LocalMachine));
        }

        /// <summary>
        /// Null for the folder of the settings file, which is then no longer overwritten.
        /// </summary>
        private DownloadSettings ToDownloadSettings(string downloadPath)
        {
            // For example a blank path, or one equal to the default download folder of the
            // options, gives null; a relative path is refused below and a rooted path is kept with
            // OverwriteSettings on.
            if (string.IsNullOrWhiteSpace(downloadPath) || downloadPath == _settings.Options.DownloadFolder)
            {
                return null;
            }

            if (!Path.IsPathRooted(downloadPath))
            {
                throw new ValidationException((int)ConfigurationErrors.DownloadFolder, CommonResources.STE_MESSAGE_INVALID_FOLDER_PATH);
            }

            return new DownloadSettings { DownloadPath = downloadPath, OverwriteSettings = true };
        }

        private static bool IsValidPort(int port)
        {
            // The range is 0 to 65535, so 0 is accepted and negative or larger values are refused.
            return port >= IPEndPoint.MinPort && port <= IPEndPoint.MaxPort;
        }

        #endregion
    }
}
