// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The settings of a client application with a user interface.
    /// </summary>
    public partial class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public PresentationSettings Presentation { get; } = new PresentationSettings();

        public AnimationsSettings Animations { get; } = new AnimationsSettings();

        public SecuritySection Security { get; } = new SecuritySection();

        public PtzSection Ptz { get; } = new PtzSection();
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
