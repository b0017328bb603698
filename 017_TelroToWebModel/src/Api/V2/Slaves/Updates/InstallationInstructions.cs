namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// SetupRelativeFilePath is resolved against the download folder. InstallationFolderName is
    /// created at the root of that folder.
    /// </summary>
    public class InstallationInstructions
    {
        /// <summary>
        /// The file path to the downloaded updated relative to the download folder.
        /// </summary>
        public string SetupRelativeFilePath { get; set; }

        /// <summary>
        /// Additional switches to apply to the command.
        /// </summary>
        public string SilentInstallArguments { get; set; }

        /// <summary>
        /// The folder to be created at the root of the download folder in which the update is stored.
        /// </summary>
        public string InstallationFolderName { get; set; }
    }
}
