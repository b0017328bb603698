namespace TelroTo.Web.Model.Web.Products
{
    /// <summary>
    /// Values match GpackItemType numbers, e.g. Plugin 0xD is 13 and Streamvault 0x10 is 16.
    /// </summary>
    public enum SupportedProductType
    {
        None                            = -1,
        
        SecurityCenter                  = 0,
        UpdaterService                  = 0x8,
        SelfUpdater                     = 0x9,
        SystemAvailabilityMonitorAgent  = 0xA,
        SecurityCenterSdk               = 0xB,
        SecurityCenterMobile            = 0xC,
        Plugin                          = 0xD,
        Microsoft                       = 0xE,
        Streamvault                     = 0x10
    }
}
