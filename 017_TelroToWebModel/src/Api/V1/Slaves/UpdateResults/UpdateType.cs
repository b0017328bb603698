namespace TelroTo.Web.Model.Api.V1.Slaves.UpdateResults
{
    /// <summary>
    /// Numbers follow the product blocks in ProductType; Sr and Cu share the 300000 block.
    /// </summary>
    public enum UpdateType
    {
        None = 0,

        LantedorUpdateService = 100000,
        LantedorSelfUpdater = 100001,

        SystemAvailabilityMonitor = 200000,

        SecurityCenterSr = 300000,
        SecurityCenterCu = 300001,
        SecurityCenterSdk = 400000,
        SecurityCenterMobile = 500000,

        Patroller = 600000,

        Talrorix = 700000,

        DecisionSupportSystem = 800000,

        Windows = 900000,

        Firmware = 1000000,

        StreamvaultControlPanel = 1100000,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        SecurityCenter = SecurityCenterSr,
        SecurityCenterSDK = SecurityCenterSdk,
        CompactPatroller = 1200000
    }
}
