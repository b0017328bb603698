/*
 * Online Security Center product. It keeps its installed features as one string, along with a
 * mode.
 */
using TelroTo.OnlineServiceProxy.Models.Online;

namespace TelroTo.OnlineServiceProxy.Models.Online.Products
{
    public class SecurityCenter : LantedorProduct
    {
        public string InstalledFeatures { get; set; }
        public SecurityCenterMode Mode { get; set; }
    }
}
