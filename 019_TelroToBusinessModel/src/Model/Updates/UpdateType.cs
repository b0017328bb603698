namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Product or kind an update is for. The product values are the online service's; the names that
    /// differ between code generations are aliases.
    /// </summary>
    public enum UpdateType
    {
        None = 0,
        LantedorUpdateService = 100000,
        UpdateService = LantedorUpdateService,
        Agent = LantedorUpdateService,
        LantedorSelfUpdater = 100001,
        SelfUpdater = LantedorSelfUpdater,
        Informer = LantedorSelfUpdater,
        SystemAvailabilityMonitor = 200000,
        Otrc = SystemAvailabilityMonitor,
        SecurityCenter = 300000,
        SecurityCenterService = SecurityCenter,
        SecurityCenterClient = 300001,
        SecurityCenterSdk = 400000,
        SecurityCenterSDK = SecurityCenterSdk,
        Sdk = SecurityCenterSdk,
        SecurityCenterMobile = 500000,
        Mobile = SecurityCenterMobile,
        Patroller = 600000,
        Talrorix = 700000,
        Windows = 900000,
        StreamvaultControlPanel = 1100000,
        Lantedor = 1200000,
        Patch = 1300000,
        NonMandatory = 1400000,
        Stigma = 1500000,
        AutomaticLicensePlateRecognition = 1600000,
        Lantedor360Camera = 1700000,
        CompactPatroller = 1800000
    }
}
