/*
 * Possible outcomes of an installation, including one that needs a reboot.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public enum InstallationState
    {
        Success,
        Failure,
        RequireReboot
    }
}
