/*
 * Operation an update result reports, Download or Install; None is zero.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.UpdateResults
{
    public enum UpdateOperation
    {
        None = 0,

        Download = 1,

        Install = 2,
    }
}
