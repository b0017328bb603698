/*
 * Installer error codes; FiveSixAutoVuUnsupported is the only one besides None.
 */
namespace TelroTo.Web.Model.Api.V2.SecurityCenter.Installer
{
    public enum InstallationErrorCode
    {
        None,
        FiveSixAutoVuUnsupported
    }
}
