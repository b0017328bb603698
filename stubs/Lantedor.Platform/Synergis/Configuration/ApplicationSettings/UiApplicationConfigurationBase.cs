// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The configuration file of a client application with a user interface.
    /// </summary>
    public partial class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public PresentationSection Presentation { get; } = new PresentationSection();

        public SecuritySection Security { get; } = new SecuritySection();

        public PtzSection Ptz { get; } = new PtzSection();
    }

    public partial class PresentationSection
    {
        public bool WindowOverTaskbar { get; set; }

        public double DefaultFontSize { get; set; }

        public bool EnableRatioViewbox { get; set; }
    }

    public partial class SecuritySection
    {
        public bool EnableUsernamesHistory { get; set; }

        public bool EnableServersHistory { get; set; }
    }

    public partial class PtzSection
    {
        public bool AllowOfflineMode { get; set; }
    }
}
