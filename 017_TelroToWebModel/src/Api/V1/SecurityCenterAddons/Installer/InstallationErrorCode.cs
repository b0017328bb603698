/*
 * Add-on installer error codes; FiveSixAutoVuUnsupported is the only one besides None.
 */
namespace TelroTo.Web.Model.Api.V1.SecurityCenterAddons.Installer
{
    public enum InstallationErrorCode
    {
        None,
        FiveSixAutoVuUnsupported
    }
}
