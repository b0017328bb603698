/*
 * Legacy product codes with explicit hex values and gaps, such as Microsoft 0xE (14) and
 * Streamvault 0x10 (16); None is -1, so default(SupportedProductType) is SecurityCenter.
 */
namespace TelroTo.Web.Model.Web.Legacy
{
    public enum SupportedProductType
    {
        None                            = -1,
        
        SecurityCenter                  = 0,
        UpdaterService                  = 0x8,
        SelfUpdater                     = 0x9,
        SystemAvailabilityMonitorAgent  = 0xA,
        SecurityCenterSdk               = 0xB,
        SecurityCenterMobile            = 0xC,
        Microsoft                       = 0xE,
        Streamvault                     = 0x10,
        Citigraf                        = 0x11,
        ClearId                         = 0x12
    }
}
