// Stand-in for the host's Lantedor.Mapping.Wkt.Polygon; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text polygon.
    /// </summary>
    public class Polygon : Geometry
    {
        public Polygon()
        {
        }

        public Polygon(IEnumerable<Point> points)
        {
            ExteriorRing.Points.AddRange(points);
        }

        public LineString ExteriorRing { get; } = new LineString();
    }
}
