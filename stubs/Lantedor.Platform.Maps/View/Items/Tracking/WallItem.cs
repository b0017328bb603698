// Stand-in for the map module's own Lantedor.Platform.Maps.View.Items.Tracking.WallItem, which was not shipped with the part.
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Maps.Items;

namespace Lantedor.Platform.Maps.View.Items.Tracking
{
    /// <summary>
    /// A wall of a map, which blocks the fields of view.
    /// </summary>
    public class WallItem : IFieldOfViewBlockingItem
    {
        public WallItem(List<Point> points)
        {
            Points = points;
        }

        public List<Point> Points { get; }

        /// <summary>A wall is drawn from its points and does not rotate.</summary>
        public bool CanRotate { get; }

        public double Rotation { get; }
    }
}
