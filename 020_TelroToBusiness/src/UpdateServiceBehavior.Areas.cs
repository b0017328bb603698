using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Notifications;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using ClientCertificateAuthenticationRequest = TelroTo.Core.Models.ClientCertificateAuthenticationRequest;

namespace TelroTo.Business
{
    /// <summary>
    /// The areas of the update service that come with their own jobs; until then each member says
    /// which area it belongs to.
    /// </summary>
    public partial class UpdateServiceBehavior
    {
        private const string Peers = "Peers";
        private const string MasterAndSlaves = "Master and slaves";
        private const string SecurityCenterIntegration = "Security Center integration";
        private const string NotificationsAndDiagnostics = "Notifications and diagnostics";
        private const string Certificates = "Certificates";

        private static NotImplementedException NotYet(string area, [CallerMemberName] string member = null)
        {
            return new NotImplementedException($"{area}: {member} is not implemented yet.");
        }

        #region Security Center integration

        public ClaimsIdentity Authenticate(string securityCenterWebToken) => throw NotYet(SecurityCenterIntegration);

        public void ValidateAllCredentials(Dictionary<int, string> errors) => throw NotYet(SecurityCenterIntegration);

        public DateTime? GetLatestSuccessfulLicenseRefresh() => throw NotYet(SecurityCenterIntegration);

        public void ScInstallationComplete() => throw NotYet(SecurityCenterIntegration);

        public void ScInstallationComplete(ScInstallationArguments arguments) => throw NotYet(SecurityCenterIntegration);

        public void SoftwareInstallationCompleted(SoftwareInstallationArguments arguments) => throw NotYet(SecurityCenterIntegration);

        public MasterGusEndpoints GetMasterGusEndpoints(Uri requestUri) => throw NotYet(SecurityCenterIntegration);

        public void UpdateSecurityCenterAdditionalInformation(Dictionary<string, string> additionalInformation) => throw NotYet(SecurityCenterIntegration);

        public void VerifySystem() => throw NotYet(SecurityCenterIntegration);

        public SystemVerificationResult GetSystemVerificationResult() => throw NotYet(SecurityCenterIntegration);

        #endregion

        #region Notifications and diagnostics

        public ClaimsIdentity Authenticate(string userName, string password, string debugApiKey) => throw NotYet(NotificationsAndDiagnostics);

        public IEnumerable<Notification> GetNotifications() => throw NotYet(NotificationsAndDiagnostics);

        public IEnumerable<DiagnosticEntry> GetDiagnostics() => throw NotYet(NotificationsAndDiagnostics);

        public IEnumerable<DiagnosticAlert> GetDiagnosticAlerts(IEnumerable<DiagnosticType> diagnosticTypes) => throw NotYet(NotificationsAndDiagnostics);

        public IEnumerable<CompatibilityAlert> GetCompatibilityAlerts(IEnumerable<AlertLevel> alertLevels) => throw NotYet(NotificationsAndDiagnostics);

        public bool DisableInternet(string token) => throw NotYet(NotificationsAndDiagnostics);

        public bool EnableInternet(string token) => throw NotYet(NotificationsAndDiagnostics);

        public bool DeleteGpackFolder(string token) => throw NotYet(NotificationsAndDiagnostics);

        public UpdateServiceState GetUpdateServiceState(string token) => throw NotYet(NotificationsAndDiagnostics);

        public bool IsCheckForUpdateTokenValid(string token) => throw NotYet(NotificationsAndDiagnostics);

        #endregion
    }
}
