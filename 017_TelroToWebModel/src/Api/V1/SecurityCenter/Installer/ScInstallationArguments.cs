/*
 * Installer input: whether a password is set, the password itself, and an installation error code.
 */
namespace TelroTo.Web.Model.Api.V1.SecurityCenter.Installer
{
    public class ScInstallationArguments
    {
        public bool IsPasswordSet { get; set; }

        public string Password { get; set; }

        public InstallationErrorCode InstallationError { get; set; }
    }
}
