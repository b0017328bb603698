/*
 * Update service states with fixed numbers, where Unknown is 0 and so the default value.
 */
namespace TelroTo.Web.Model.Web.Slaves
{
    public enum UpdateServiceState
    {
        Unknown = 0,
        Idle = 1,
        Installing = 2,
        Downloading = 3,
        Processing = 4,
        Locked = 5
    }
}
