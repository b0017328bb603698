// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.MapItemBounds; the host is not shipped.
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The bounds of a map item as the map manager stores them.
    /// </summary>
    public class MapItemBounds
    {
        public bool IsGeolocalized { get; set; }

        /// <summary>The corners as coordinates.</summary>
        public List<Coordinate> GeoBounds { get; set; }

        /// <summary>The corners in pixels.</summary>
        public List<Point> Bounds { get; set; }
    }
}
