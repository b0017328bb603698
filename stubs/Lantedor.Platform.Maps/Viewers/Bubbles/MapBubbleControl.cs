// Stand-in for the map module's own Lantedor.Platform.Maps.Viewers.Bubbles.MapBubbleControl, which was not shipped with the part.
using System.Windows;
using System.Windows.Controls;
using Lantedor.Geometry;

namespace Lantedor.Platform.Maps.Viewers.Bubbles
{
    /// <summary>
    /// The bubble (tile or notification) shown beside a map item; it can be moved and pinned.
    /// </summary>
    public class MapBubbleControl : ContentControl
    {
        public Point MovedPixelLocation { get; set; }

        public Coordinate MovedCoordinateLocation { get; set; }

        public bool IsPinned { get; set; }
    }
}
