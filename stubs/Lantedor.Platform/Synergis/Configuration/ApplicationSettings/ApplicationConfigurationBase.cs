// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.ApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The configuration file of the running application.
    /// </summary>
    public partial class ApplicationConfigurationBase
    {
        public static ApplicationConfigurationBase GetCurrentConfiguration() => null;
    }
}
