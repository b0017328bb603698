/*
 * Download status values; None, zero, is what an unset field holds.
 */
namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public enum DownloadStatus
    {
        None = 0,

        Queued = 1,

        InProgress = 2,

        Success = 3,

        Failure = 4,
    }
}
