namespace TelroTo.Common
{
    /// <summary>
    /// Kind of item of an update package (gpack): the product it installs or the kind of update.
    /// The values of the products the web model also lists are the web model's, so a conversion by
    /// value gives the same product; the names that differ between code generations are aliases.
    /// </summary>
    public enum GpackItemType
    {
        Unknown = -1,
        SecurityCenter = 0,
        Windows = 1,
        SecurityCenterSr = 3,
        SecurityCenterCuUpgrade = 4,
        Talrorix = 5,
        Patroller = 7,
        UpdateService = 8,
        SelfUpdater = 9,
        LantedorSelfUpdater = SelfUpdater,
        Sam = 10,
        SystemAvailabilityMonitor = Sam,
        SecurityCenterSdk = 11,
        SecurityCentersdk = SecurityCenterSdk,
        SecurityCenterMobile = 12,
        Plugin = 13,
        Firmware = 15,
        StreamvaultControlPanel = 16,
        SecurityCenterUnknown = 17,
        Stigma = 18,
        InstallerTool = 19,
        ScanSdk = 20,
        Mandatory = 21,
        NonMandatory = 22,
        Other = 23
    }
}
