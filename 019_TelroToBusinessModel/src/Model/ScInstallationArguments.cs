using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Outcome of a Security Center installation, reported by its installer.
    /// </summary>
    public class ScInstallationArguments
    {
        public bool IsPasswordSet { get; set; }

        public string Password { get; set; }

        public InstallationErrorCode InstallationError { get; set; }

        public int? CollectionPolicy { get; set; }

        public bool? CheckForUpdates { get; set; }

        public bool? IsScGusIntegrationEnabled { get; set; }
    }
}
