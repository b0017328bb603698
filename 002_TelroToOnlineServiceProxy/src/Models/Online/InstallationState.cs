/*
 * Installation outcomes; here Success is zero, so a default value reads as success.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public enum InstallationState
    {
        Success = 0,

        Failure = 1,

        RequireReboot = 2,
    }
}
