/*
 * Pairs a download URL with its GpackId.
 */
namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class CurrentDownloadInfo
    {
        public string DownloadUrl { get; set; }
        public int GpackId { get; set; }
    }
}
