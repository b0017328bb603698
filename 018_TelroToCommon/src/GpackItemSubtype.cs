namespace TelroTo.Common
{
    /// <summary>
    /// Installer of a legacy update package item.
    /// </summary>
    public enum GpackItemSubtype
    {
        SecurityCenterSrInstaller,
        SecurityCenterCuInstaller,
        SdkInstaller,
        MobileInstaller,
        SystemAvailabilityMonitorInstaller,
        PatrollerInstaller,
        TalrorixInstaller,
        DssInstaller,
        WindowsInstaller
    }
}
