// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.UiApplicationConfigurationBase; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    /// <summary>
    /// The settings of a client application with a user interface.
    /// </summary>
    public class UiApplicationConfigurationBase : ApplicationConfigurationBase
    {
        public PresentationSettings Presentation { get; } = new PresentationSettings();

        public AnimationsSettings Animations { get; } = new AnimationsSettings();
    }
}
