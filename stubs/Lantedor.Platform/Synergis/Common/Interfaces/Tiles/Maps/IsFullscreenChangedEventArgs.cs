// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.Maps.IsFullscreenChangedEventArgs; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Tiles.Maps
{
    public class IsFullscreenChangedEventArgs
    {
        public IsFullscreenChangedEventArgs(bool isFullscreen, bool isDefaultMonitor)
        {
            IsFullscreen = isFullscreen;
            IsDefaultMonitor = isDefaultMonitor;
        }

        public bool IsFullscreen { get; }

        public bool IsDefaultMonitor { get; }
    }
}
