namespace TelroTo.Web.Model.Api.V1.Slaves.Products
{
    /// <summary>
    /// ProductConverter matches these names against the JSON "Type" text, so renaming a member
    /// changes which subclass is built.
    /// </summary>
    public enum ProductType
    {
        None = 0,

        LantedorUpdateService = 100000,
        LantedorSelfUpdater = 100001,

        SystemAvailabilityMonitor = 200000,

        SecurityCenter = 300000,
        SecurityCenterSdk = 400000,
        SecurityCenterMobile = 500000,

        Patroller = 600000,

        Talrorix = 700000,

        DecisionSupportSystem = 800000,

        Windows = 900000,

        Firmware = 1000000,

        StreamvaultControlPanel = 1100000,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Unknown = -1,
        Backport = -2,
        Preview = -3,
        SecurityCenterSDK = SecurityCenterSdk,
        SecutiryCenterMobile = SecurityCenterMobile
    }
}
