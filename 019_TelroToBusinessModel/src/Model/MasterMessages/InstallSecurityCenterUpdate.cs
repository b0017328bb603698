using TelroTo.Common;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// A Security Center update to install, with its installation settings.
    /// </summary>
    public class InstallSecurityCenterUpdate : InstallUpdate
    {
        public ServiceUser ServiceUser { get; set; }

        public CollectionPolicy? CollectionPolicy { get; set; }

        public bool? EnableGusIntegration { get; set; }

        public bool AllowSqlServerExpressUpgrade { get; set; }
    }
}
