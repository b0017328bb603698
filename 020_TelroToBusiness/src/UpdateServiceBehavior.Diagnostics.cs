using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Claims;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Helpers;
using TelroTo.Common.Resources;

namespace TelroTo.Business
{
    /// <summary>
    /// Notifications and diagnostics: what the service has to tell from the state that the other
    /// areas keep, the checks of the internet, the disk, the certificate and the main update
    /// service, and the debug sign-in with its test routes (their token is the DebugApiKey of the
    /// settings file, without which they refuse every call).
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        // The codes of the checks, as the web model's diagnostic codes have them.
        private const int DiskSpaceDiagnostic = 200001;
        private const int GusCertificateDiagnostic = 200003;
        private const int MainGusDiagnostic = 200004;
        private const int UpdatesCheckDiagnostic = 300001;
        private const int UpdateServiceEndpointDiagnostic = 300002;
        private const int DownloadCenterEndpointDiagnostic = 300003;

        /// <summary>
        /// A certificate that expires within these days is reported before it does.
        /// </summary>
        private const int CertificateExpiryWarningDays = 30;

        private const int MainGusTimeoutMilliseconds = 5000;

        #region Notifications and diagnostics

        /// <summary>
        /// The GUS password with the debug API key of the settings file grants the debug privilege
        /// too; null when refused, and always without that setting.
        /// </summary>
        public ClaimsIdentity Authenticate(string userName, string password, string debugApiKey)
        {
            if (!IsCheckForUpdateTokenValid(debugApiKey))
            {
                _logger.TraceWarning($"Debug sign-in of '{userName}' refused.");
                return null;
            }

            var identity = Authenticate(userName, password);
            identity?.AddClaim(new Claim(PrivilegeClaimType, "Api/Debug"));
            return identity;
        }

        /// <summary>
        /// The updates available, those whose download or installation failed, the last
        /// installation of Security Center when it failed, the certificate when it is not valid
        /// or expires soon, and updates never checked.
        /// </summary>
        public IEnumerable<Notification> GetNotifications()
        {
            var notifications = new List<Notification>();
            var lastOnlineCheck = GetLastOnlineCheck();
            foreach (var update in GetCachedUpdates())
            {
                var name = update.DisplayName ?? update.Name;
                notifications.Add(NewNotification(new UpdateNotification { Version = update.Version?.ToString(), UpdateType = update.Type }, NotificationType.Update,
                    (NotificationSeverity)update.Severity, name, update.ReleaseNotesUrl, lastOnlineCheck ?? DateTime.Now));
                if (update.State?.Result == UpdateResult.Failed)
                {
                    var failure = update.State.Operation == UpdateOperation.Download ? CommonResources.STE_NOTIFICATION_DOWNLOAD_FAILED : CommonResources.STE_NOTIFICATION_INSTALLATION_FAILED;
                    notifications.Add(NewNotification(new GusNotification(), NotificationType.Update, NotificationSeverity.Critical, name, string.Format(failure, name), DateTime.Now));
                }
            }

            var installation = _settings.Read(settings => settings.LastInstallation);
            if (installation != null && installation.InstallationError != InstallationErrorCode.None)
            {
                notifications.Add(NewNotification(new GusNotification(), NotificationType.Configuration, NotificationSeverity.Critical,
                    string.Format(CommonResources.STE_NOTIFICATION_SECURITY_CENTER_INSTALLATION_FAILED, installation.InstallationError), null, installation.Timestamp));
            }

            foreach (var check in new[] { CheckCertificate(), CheckUpdatesCheck(lastOnlineCheck) }.Where(check => check.Message != null))
            {
                notifications.Add(NewNotification(new GusNotification(), NotificationType.Configuration,
                    check.Entry.Type == DiagnosticType.Error ? NotificationSeverity.Critical : NotificationSeverity.Recommended, check.Message, null, check.Entry.Timestamp));
            }

            return notifications;
        }

        /// <summary>
        /// Each check run now: the disk of the download folder, the certificate, the main update
        /// service (on a slave), the last online check, and the online service and download
        /// centre over the internet.
        /// </summary>
        public IEnumerable<DiagnosticEntry> GetDiagnostics()
        {
            return RunChecks().Select(check => check.Entry).ToList();
        }

        /// <summary>
        /// The checks of those outcomes, each with its message.
        /// </summary>
        public IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes)
        {
            var types = diagnosticTypes.ToList();
            return RunChecks().Where(check => types.Contains(check.Entry.Type)).Select(check => new DiagnosticAlert
            {
                Id = check.Entry.Code,
                Timestamp = check.Entry.Timestamp,
                Level = check.Entry.Type == DiagnosticType.Error ? AlertLevel.Error : check.Entry.Type == DiagnosticType.Warning ? AlertLevel.Warning : AlertLevel.Information,
                Message = check.Message
            }).ToList();
        }

        /// <summary>
        /// The alerts that the online service gave with the last online check; all levels for null.
        /// </summary>
        public IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(IEnumerable<AlertLevel> alertLevels)
        {
            var levels = alertLevels?.ToList();
            return _updates.Read(updates => updates.CompatibilityAlerts.Where(alert => levels == null || levels.Contains(alert.Level)).ToList());
        }

        /// <summary>
        /// Cuts the outgoing online calls (online service, download centre) until EnableInternet.
        /// </summary>
        public bool DisableInternet(string token)
        {
            return SetInternetDisabled(token, true);
        }

        public bool EnableInternet(string token)
        {
            return SetInternetDisabled(token, false);
        }

        /// <summary>
        /// Empties the download folder; false while a download or an installation runs.
        /// </summary>
        public bool DeleteGpackFolder(string token)
        {
            if (!IsCheckForUpdateTokenValid(token) || GetGusState().UpdateState != UpdateServiceState.Idle)
            {
                return false;
            }

            var folder = new DirectoryInfo(GetDownloadFolder());
            if (folder.Exists)
            {
                folder.GetFiles().ToList().ForEach(file => file.Delete());
                folder.GetDirectories().ToList().ForEach(directory => directory.Delete(true));
            }

            _logger.TraceInformation($"The download folder {folder.FullName} was emptied.");
            return true;
        }

        public UpdateServiceState GetUpdateServiceState(string token)
        {
            return IsCheckForUpdateTokenValid(token) ? GetGusState().UpdateState : UpdateServiceState.Unknown;
        }

        /// <summary>
        /// The token of the test routes is the debug API key of the settings file; none is valid
        /// without it.
        /// </summary>
        public bool IsCheckForUpdateTokenValid(string token)
        {
            var debugApiKey = _settings.Options.DebugApiKey;
            return !string.IsNullOrEmpty(debugApiKey) && string.Equals(token, debugApiKey, StringComparison.Ordinal);
        }

        #endregion

        #region Checks

        private IEnumerable<Check> RunChecks()
        {
            yield return CheckDiskSpace();
            yield return CheckCertificate();
            if (GetGusType() == GusType.Slave)
            {
                yield return CheckMainGus();
            }

            yield return CheckUpdatesCheck(GetLastOnlineCheck());
            yield return CheckEndpoint(UpdateServiceEndpointDiagnostic, _settings.Options.OnlineServiceAddress, "api/version", CommonResources.STE_LOG_UPDATE_SERVICE_ENDPOINT_FAILED);
            yield return CheckEndpoint(DownloadCenterEndpointDiagnostic, _settings.Options.DownloadCentreAddress, "version", CommonResources.STE_LOG_DOWNLOAD_CENTER_ENDPOINT_FAILED);
        }

        /// <summary>
        /// The disk of the download folder must hold the cached updates.
        /// </summary>
        private Check CheckDiskSpace()
        {
            var folder = Path.GetFullPath(GetDownloadFolder());
            var drive = DriveInfo.GetDrives().Where(d => d.IsReady && folder.StartsWith(d.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.RootDirectory.FullName.Length).FirstOrDefault();
            if (drive == null)
            {
                return new Check(DiskSpaceDiagnostic, DiagnosticType.Inconclusive, null);
            }

            var needed = GetCachedUpdates().Sum(update => update.FileSize);
            return drive.AvailableFreeSpace >= needed
                ? new Check(DiskSpaceDiagnostic, DiagnosticType.Success, null)
                : new Check(DiskSpaceDiagnostic, DiagnosticType.Error, CommonResources.STE_DIAGNOSTIC_DISK_SPACE);
        }

        /// <summary>
        /// The certificate of the HTTPS port must be in the store and valid for some time yet.
        /// </summary>
        private Check CheckCertificate()
        {
            var thumbprint = GetGusCertificateThumbprint();
            var certificate = string.IsNullOrEmpty(thumbprint) ? null : GusCertificateHelper.TryGetGusCertificate(thumbprint);
            if (certificate == null || certificate.NotAfter <= DateTime.Now || certificate.NotBefore > DateTime.Now)
            {
                return new Check(GusCertificateDiagnostic, DiagnosticType.Error, CommonResources.STE_DIAGNOSTIC_CERTIFICATE_NOT_VALID);
            }

            return certificate.NotAfter <= DateTime.Now.AddDays(CertificateExpiryWarningDays)
                ? new Check(GusCertificateDiagnostic, DiagnosticType.Warning, string.Format(CommonResources.STE_DIAGNOSTIC_CERTIFICATE_EXPIRES_SOON, certificate.NotAfter))
                : new Check(GusCertificateDiagnostic, DiagnosticType.Success, null);
        }

        /// <summary>
        /// A slave reaches its main update service at its HTTPS port.
        /// </summary>
        private Check CheckMainGus()
        {
            var masterAddress = GetMasterAddress();
            try
            {
                using (var client = new TcpClient())
                {
                    if (client.ConnectAsync(masterAddress, GlobalConstants.GetHttpsWebApiPort()).Wait(MainGusTimeoutMilliseconds))
                    {
                        return new Check(MainGusDiagnostic, DiagnosticType.Success, null);
                    }
                }
            }
            catch (AggregateException exception)
            {
                _logger.TraceDebug(exception, $"The main update service {masterAddress} cannot be reached.");
            }

            return new Check(MainGusDiagnostic, DiagnosticType.Error, string.Format(CommonResources.STE_DIAGNOSTIC_MAIN_GUS_UNREACHABLE, masterAddress));
        }

        private static Check CheckUpdatesCheck(DateTime? lastOnlineCheck)
        {
            return lastOnlineCheck == null
                ? new Check(UpdatesCheckDiagnostic, DiagnosticType.Warning, CommonResources.STE_DIAGNOSTIC_UPDATES_NEVER_CHECKED)
                : new Check(UpdatesCheckDiagnostic, DiagnosticType.Success, null, lastOnlineCheck.Value);
        }

        /// <summary>
        /// The version route of an online server answers over the internet, unless cut.
        /// </summary>
        private Check CheckEndpoint(int code, Uri address, string versionRoute, string failure)
        {
            if (address == null)
            {
                return new Check(code, DiagnosticType.Inconclusive, null);
            }

            return !_onlineSession.IsInternetDisabled && _networkService.HttpConnectionCheck(new[] { new Uri(address, versionRoute).ToString() })
                ? new Check(code, DiagnosticType.Success, null)
                : new Check(code, DiagnosticType.Error, string.Format(failure, address));
        }

        private bool SetInternetDisabled(string token, bool disabled)
        {
            if (!IsCheckForUpdateTokenValid(token))
            {
                return false;
            }

            _onlineSession.IsInternetDisabled = disabled;
            _logger.TraceInformation(disabled ? "The outgoing online calls are cut." : "The outgoing online calls are restored.");
            return true;
        }

        private Notification NewNotification(GusNotification notification, NotificationType type, NotificationSeverity severity, string title, string description, DateTime timestamp)
        {
            notification.GusId = GusId;
            notification.Type = type;
            notification.Severity = severity;
            notification.Title = title;
            notification.Description = description;
            notification.Timestamp = timestamp;
            notification.SourceName = GetGusMachineName();
            notification.SourceType = NotificationSourceType.LantedorUpdateService;
            return notification;
        }

        /// <summary>
        /// The outcome of a check, with the message of a failed one.
        /// </summary>
        private class Check
        {
            public Check(int code, DiagnosticType type, string message, DateTime? timestamp = null)
            {
                Entry = new DiagnosticEntry { Code = code, Type = type, Timestamp = timestamp ?? DateTime.Now };
                Message = message;
            }

            public DiagnosticEntry Entry { get; }

            public string Message { get; }
        }

        #endregion
    }
}
