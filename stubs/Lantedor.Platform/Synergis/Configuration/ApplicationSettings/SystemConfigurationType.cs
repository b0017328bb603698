// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.SystemConfigurationType; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public enum SystemConfigurationType
    {
        AdvancedSettings,
        MapManagement,
        LicensePlateManagement
    }
}
