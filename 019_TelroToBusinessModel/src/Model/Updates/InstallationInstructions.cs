namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// How to install a generic update.
    /// </summary>
    public class InstallationInstructions
    {
        public string SetupRelativeFilePath { get; set; }

        public string SilentInstallArguments { get; set; }

        public string InstallationFolderName { get; set; }
    }
}
