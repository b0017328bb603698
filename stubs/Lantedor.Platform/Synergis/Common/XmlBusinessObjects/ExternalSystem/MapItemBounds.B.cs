// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.MapItemBounds; the host is not shipped.
using System.Collections.Generic;
using System.Windows;
using Lantedor.Geometry;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public partial class MapItemBounds
    {
        public bool IsGeolocalized { get; set; }

        /// <summary>The corners as coordinates.</summary>
        public List<Coordinate> GeoBounds { get; set; }

        /// <summary>The corners in pixels.</summary>
        public List<Point> Bounds { get; set; }
    }
}
