/*
 * A gpack's id and name together with the URL to download it from.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class GpackItem
    {
        public string DownloadUrl { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
