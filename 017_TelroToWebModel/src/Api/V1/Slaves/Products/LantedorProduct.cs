using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;


namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    /// <summary>
    /// Describe an lantedor product info.
    /// </summary>
    [ProductType(Types = new[] {
        ProductType.LantedorUpdateService,
        ProductType.LantedorSelfUpdater,
        ProductType.SystemAvailabilityMonitor,
        ProductType.SecurityCenterSdk,
        ProductType.SecurityCenterMobile,
        ProductType.Patroller,
        ProductType.Talrorix,
        ProductType.DecisionSupportSystem,
        ProductType.Firmware,
        ProductType.StreamvaultControlPanel
    })]
    public class LantedorProduct : Product
    {
    }
}
