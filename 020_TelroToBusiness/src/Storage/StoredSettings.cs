using System;
using System.Collections.Generic;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Common;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The settings of the update service as kept in its data folder. Null means the value of the
    /// settings file, or the default.
    /// </summary>
    public class StoredSettings
    {
        /// <summary>
        /// This update service's identifier, drawn on its first start.
        /// </summary>
        public string GusId { get; set; }

        public string GusCertificateThumbprint { get; set; }

        /// <summary>
        /// Main update service address set by the configuration or the enrollment; it takes the
        /// place of the settings file's.
        /// </summary>
        public string MasterAddress { get; set; }

        public bool IsEnrollmentInitialized { get; set; }

        /// <summary>
        /// What the main update service last answered to this slave's enrollment.
        /// </summary>
        public SlaveEnrollmentState EnrollmentState { get; set; }

        public int SecurityCenterRestPort { get; set; }

        public DownloadSettings DownloadSettings { get; set; }

        public LogSettings LogSettings { get; set; }

        public bool IsBackgroundCheckDisabled { get; set; }

        public bool ForceDisableBackgroundCheck { get; set; }

        public bool IsLocalMachineOnly { get; set; }

        public List<PeerConfiguration> PeerConfigurations { get; set; } = new List<PeerConfiguration>();

        public List<ServerAddress> ServerAddresses { get; set; } = new List<ServerAddress>();

        public string SecurityCenterDirectory { get; set; }

        public int ServerAdminPort { get; set; }

        public bool IsScGusIntegrationDisabled { get; set; }

        public bool UseMainAsProxy { get; set; }

        /// <summary>
        /// The web proxy to the internet; its user's key is the password protected for this machine.
        /// </summary>
        public WebProxy WebProxy { get; set; }

        /// <summary>
        /// The account the service runs as; null for the machine's own (Local System).
        /// </summary>
        public string ServiceUsername { get; set; }

        /// <summary>
        /// The Server Admin password of the Security Center, protected for this machine.
        /// </summary>
        public string ServerAdminPassword { get; set; }

        /// <summary>
        /// The options of the next Security Center installations (collection policy, SQL upgrade...).
        /// </summary>
        public Dictionary<string, string> SecurityCenterAdditionalInformation { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The last installation that a Security Center or add-on installer reported.
        /// </summary>
        public StoredInstallation LastInstallation { get; set; }

        public DateTime? LatestSuccessfulLicenseRefresh { get; set; }

        /// <summary>
        /// The last verification of the system with the online service; null before the first.
        /// </summary>
        public SystemVerificationResult SystemVerificationResult { get; set; }
    }

    /// <summary>
    /// An installation of Security Center or of one of its add-ons, as its installer reported it.
    /// </summary>
    public class StoredInstallation
    {
        public DateTime Timestamp { get; set; }

        public InstallationErrorCode InstallationError { get; set; }
    }
}
