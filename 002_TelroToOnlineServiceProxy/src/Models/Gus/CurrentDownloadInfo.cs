/*
 * The download URL and gpack id of the download currently in progress.
 */
namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class CurrentDownloadInfo
    {
        public string DownloadUrl { get; set; }
        public int GpackId { get; set; }
    }
}
