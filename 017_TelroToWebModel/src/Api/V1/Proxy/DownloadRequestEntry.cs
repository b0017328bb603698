/*
 * Identifies a proxy download request by its GpackId alone.
 */
namespace TelroTo.Web.Model.Api.V1.Proxy
{
    public class DownloadRequestEntry
    {
        public int GpackId { get; set; }
    }
}
