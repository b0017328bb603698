// Stand-in for the host's Lantedor.Synergis.Configuration.ApplicationSettings.AnimationsSettings; the host is not shipped.
namespace Lantedor.Synergis.Configuration.ApplicationSettings
{
    public class AnimationsSettings
    {
        public bool Disabled { get; set; }
    }
}
