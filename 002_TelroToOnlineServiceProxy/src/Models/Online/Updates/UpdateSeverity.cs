/*
 * Same severities and values as the master UpdateSeverity, from Optional 1 to Critical 3.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public enum UpdateSeverity
    {
        None = 0,

        Optional = 1,

        Recommended = 2,

        Critical = 3,
    }
}
