using TelroTo.OnlineServiceProxy.Models.Master.Updates;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    /// <summary>
    /// This class contains the instruction to install a Gpack.
    /// </summary>    
    public class InstallationInstructions
    {
        public string SetupRelativeFilePath { get; set; }
        public string SilentInstallArguments { get; set; }
        public string InstallationFolderName { get; set; }
    }
}
