namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Certificate management settings of the role.
    /// </summary>
    public class CertificateManagementSettings : Settings
    {
        /// <summary>
        /// Turns on advanced certificate monitoring; its toggle is shown in the role settings when
        /// the CertificateManagement.AdvancedCertificateMonitoringUI feature flag is on.
        /// </summary>
        public bool AdvancedCertificateMonitoring { get; set; }
    }
}
