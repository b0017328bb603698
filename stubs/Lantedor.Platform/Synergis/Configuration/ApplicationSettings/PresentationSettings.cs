// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.PresentationSettings; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public class PresentationSettings
    {
        public bool AutoExpandEmptyItems { get; set; }

        public bool WindowOverTaskbar { get; set; }

        public double DefaultFontSize { get; set; }

        public bool EnableRatioViewbox { get; set; }
    }
}
