// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.ApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The settings of the running client application.
    /// </summary>
    public class ApplicationConfigurationBase
    {
        /// <summary>
        /// Null when no configuration was loaded.
        /// </summary>
        public static ApplicationConfigurationBase GetCurrentConfiguration() => null;
    }
}
