/*
 * Identifies a single gpack, by id, for a download request.
 */
namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class DownloadRequestEntry
    {
        public int GpackId { get; set; }
    }
}
