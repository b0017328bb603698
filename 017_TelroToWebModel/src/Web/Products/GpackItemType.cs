/*
 * Gpack item kinds with explicit values 0 to 16 and None as -1, followed by aliases that share
 * existing values and further explicit codes from 18 upward, with gaps.
 */
namespace TelroTo.Web.Model.Web.Products
{
    public enum GpackItemType
    {
        None                            = -1,

        SecurityCenter                  = 0,
        WindowsUpdate                   = 1,
        Driver                          = 2,
        SecurityCenterSr                = 3,
        SecurityCenterCu                = 4,
        Talrorix                        = 5,
        Axis                            = 6,
        Patroller                       = 7,
        UpdaterService                  = 8,
        SelfUpdater                     = 9,
        SystemAvailabilityMonitorAgent  = 10,
        SecurityCenterSdk               = 11,
        SecurityCenterMobile            = 12,
        Plugin                          = 13,
        Microsoft                       = 14,
        Firmware                        = 15,
        Streamvault                     = 16,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Unknown = None,
        /// <summary>
        /// UpdateService and UpdateTool both equal UpdaterService (8), so all three names parse to
        /// one value and ToString returns only one of them.
        /// </summary>
        UpdateService = UpdaterService,
        UpdateTool = UpdaterService,
        LantedorSelfUpdater = SelfUpdater,
        SystemAvailabilityMonitor = SystemAvailabilityMonitorAgent,
        Windows = WindowsUpdate,
        StreamvaultControlPanel = Streamvault,
        /// <summary>
        /// Values 17, 19 and 20 are unused here; the added codes start at 18 with Stigma.
        /// </summary>
        Stigma = 18,
        Mandatory = 21,
        NonMandatory = 22,
        Other = 23,
        SecurityClientInstaller = 24,
        SecurityCenterAddon = 25
    }
}
