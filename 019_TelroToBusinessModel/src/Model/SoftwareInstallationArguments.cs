using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Outcome of a Security Center add-on installation, reported by its installer.
    /// </summary>
    public class SoftwareInstallationArguments
    {
        public InstallationErrorCode InstallationError { get; set; }

        public bool? CheckForUpdates { get; set; }
    }
}
