namespace TelroTo.Common
{
    /// <summary>
    /// Kind of item of an update package (gpack): the product it installs or the kind of update.
    /// </summary>
    public enum GpackItemType
    {
        Unknown,
        Other,
        SecurityCenter,
        SecurityCenterUnknown,
        SecurityCenterSr,
        SecurityCenterCuUpgrade,
        SecurityCenterSdk,
        SecurityCentersdk,
        SecurityCenterMobile,
        UpdateService,
        SelfUpdater,
        LantedorSelfUpdater,
        Sam,
        SystemAvailabilityMonitor,
        Patroller,
        Talrorix,
        Windows,
        StreamvaultControlPanel,
        Stigma,
        Plugin,
        Firmware,
        InstallerTool,
        ScanSdk,
        Mandatory,
        NonMandatory
    }
}
