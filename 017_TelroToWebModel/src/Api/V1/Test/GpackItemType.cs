namespace TelroTo.Web.Model.Api.V1.Test
{
    /// <summary>
    /// No explicit values, so each member equals its position; the Web.Products version matches
    /// from zero to Streamvault.
    /// </summary>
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
        Streamvault
    }
}
