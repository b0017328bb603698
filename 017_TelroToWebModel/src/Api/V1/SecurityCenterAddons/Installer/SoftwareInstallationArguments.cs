/*
 * Add-on installer input: an error code and a nullable flag for checking updates.
 */
namespace TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer
{
    public class SoftwareInstallationArguments
    {
        public InstallationErrorCode InstallationError { get; set; }

        public bool? CheckForUpdates { get; set; }
    }
}
