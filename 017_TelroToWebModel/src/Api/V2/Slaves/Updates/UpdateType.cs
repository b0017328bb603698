/*
 * Update kinds coded per product family in steps of 100000, with one added for a second member, as
 * in SecurityCenterCu 300001; 800000 is Plugin.
 */
namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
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

        Plugin = 800000,

        Windows = 900000,

        Firmware = 1000000,

        StreamvaultControlPanel = 1100000
    }
}
