/*
 * Online update types per product, each on a multiple of 100000. SecurityCenterSr and
 * SecurityCenterCu share the 300000 block and differ only in the last digit.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    /// <summary>
    /// Update type of a product
    /// </summary>
    public enum UpdateType
    {
        None = 0,

        LantedorUpdateService = 100000,

        SystemAvailabilityMonitor = 200000,

        SecurityCenterSr = 300000,

        SecurityCenterCu = 300001,

        SecurityCenterSdk = 400000,

        SecurityCenterMobile = 500000,

        Patroller = 600000,

        Talrorix = 700000,

        Plugin = 800000,

        Windows = 900000,

        Firmware = 1000000,

        StreamvaultControlPanel = 1100000,
    }
}
