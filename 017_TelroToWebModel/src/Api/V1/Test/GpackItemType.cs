/*
 * Gpack item kinds numbered 0 to 16 in declaration order, followed by aliases equal to existing
 * members and explicit values 17 to 19 after Streamvault.
 */
namespace TelroTo.Web.Model.Api.V1.Test
{
    public enum GpackItemType
    {
        SecurityCenter,
        WindowsUpdate,
        Driver,
        SecurityCenterSr,
        SecurityCenterCu,
        Talrorix,
        Axis,
        Patroller,
        UpdaterService,
        SelfUpdater,
        SystemAvailabilityMonitorAgent,
        SecurityCenterSdk,
        SecurityCenterMobile,
        Plugin,
        Microsoft,
        Firmware,
        Streamvault,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        Unknown = -1,
        /// <summary>
        /// Each alias equals an existing member, so both names parse to the same value; for
        /// example, LantedorUpdateService is 8.
        /// </summary>
        LantedorUpdateService = UpdaterService,
        LantedorSelfUpdater = SelfUpdater,
        SystemAvailabilityMonitor = SystemAvailabilityMonitorAgent,
        SecurityCenterSDK = SecurityCenterSdk,
        Windows = WindowsUpdate,
        StreamvaultControlPanel = Streamvault,
        AutomaticLicensePlateRecognition = 17,
        Lantedor360Camera = 18,
        CompactPatroller = 19
    }
}
