/*
 * Update progress states Wait, Doing and Done; None, zero, is the unset default.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public enum UpdateStatus
    {
        None = 0,

        Wait = 1,

        Doing = 2,

        Done = 3,
    }
}
