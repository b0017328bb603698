/*
 * Security Center model adding installed-features text and a SecurityCenterMode.
 */
namespace TelroTo.OnlineServiceProxy.Models.Products
{
    public class SecurityCenter : LantedorProduct
    {
        public string InstalledFeatures { get; set; }
        public SecurityCenterMode Mode { get; set; }
    }
}
