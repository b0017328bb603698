/*
 * Update service activity states; Unknown is zero, so an unset state reads Unknown.
 */
namespace TelroTo.OnlineServiceProxy.Models.Master.States
{
    public enum UpdateServiceState
    {
        Unknown = 0,

        Idle = 1,

        Installing = 2,

        Downloading = 3,

        Processing = 4,

        Locked = 5,
    }
}
