/*
 * Online installation instructions: the setup path relative to the package, silent arguments, and
 * the target folder name.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class InstallationInstructions
    {
        public string SetupRelativeFilePath { get; set; }
        public string SilentInstallArguments { get; set; }
        public string InstallationFolderName { get; set; }
    }
}
