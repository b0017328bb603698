/*
 * A download status plus a progress percentage, which is null when not known.
 */
namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class DownloadState
    {
        public DownloadStatus Status { get; set; }
        public double? ProgressPercentage { get; set; }
    }
}
