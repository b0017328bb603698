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

        #region Master and slaves

        public void AutoEnroll() => throw NotYet(MasterAndSlaves);

        public ClaimsIdentity Authenticate(ClientCertificateAuthenticationRequest request) => throw NotYet(MasterAndSlaves);

        public bool IsPreviouslyEnrolledOrDefault(string gusId) => throw NotYet(MasterAndSlaves);

        public SlaveEnrollmentState EnrollSlave(SlaveEnrollmentRequest slaveEnrollmentRequest) => throw NotYet(MasterAndSlaves);

        public Slave GetSlave(string slaveId) => throw NotYet(MasterAndSlaves);

        public IEnumerable<Slave> GetSlaves(Func<Slave, bool> filter = null) => throw NotYet(MasterAndSlaves);

        public void SetSlaveGusState(string gusId, GusState gusState) => throw NotYet(MasterAndSlaves);

        public void SetSlaveProducts(string gusId, List<Product> products) => throw NotYet(MasterAndSlaves);

        public void SetSlaveUpdates(string gusId, List<Update> updates) => throw NotYet(MasterAndSlaves);

        public void SetSlaveAlerts(string gusId, List<Alert> alerts) => throw NotYet(MasterAndSlaves);

        public void SetSlaveUpdateResults(AsyncCallback<InstallationRequests> updateResults) => throw NotYet(MasterAndSlaves);

        public bool ApproveSlave(string slaveId) => throw NotYet(MasterAndSlaves);

        public bool RejectSlave(string slaveId) => throw NotYet(MasterAndSlaves);

        public bool DeleteSlave(string slaveId) => throw NotYet(MasterAndSlaves);

        public Session GetSession(string slaveId) => throw NotYet(MasterAndSlaves);

        public void Recruit(MasterRecruitmentRequest masterRecruitmentRequest) => throw NotYet(MasterAndSlaves);

        public void Recruit(RecruitmentRequest recruitmentRequest) => throw NotYet(MasterAndSlaves);

        public Task<InstallationRequests> GetSlaveUpdateResultsAsync(string slaveId) => throw NotYet(MasterAndSlaves);

        public void UpdateSlaveProducts(SlavesUpdateInformation slavesUpdateInformation) => throw NotYet(MasterAndSlaves);

        public void GetSlaveUpdates() => throw NotYet(MasterAndSlaves);

        public void GetSlaveUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection) => throw NotYet(MasterAndSlaves);

        public bool AreSlavesInTransitionOrDefault() => throw NotYet(MasterAndSlaves);

        public IEnumerable<SlaveTransition> GetServersTransitionOrDefault() => throw NotYet(MasterAndSlaves);

        public IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault() => throw NotYet(MasterAndSlaves);

        #endregion

        #region Certificates

        public bool UpdateSlaveCertificate(string slaveId, X509Certificate2 certificate) => throw NotYet(Certificates);

        public bool ReplaceSlaveCertificate(string slaveId, string certificateThumbprint256) => throw NotYet(Certificates);

        public PinnedCertificate GetSlavePinnedCertificate(string slaveId) => throw NotYet(Certificates);

        public Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest) => throw NotYet(Certificates);

        #endregion
    }
}
