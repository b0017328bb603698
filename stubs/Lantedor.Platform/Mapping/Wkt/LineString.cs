// Stand-in for the host's Lantedor.Mapping.Wkt.LineString; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text line of points (a polygon's ring).
    /// </summary>
    public class LineString : Geometry
    {
        public List<Point> Points { get; } = new List<Point>();
    }
}
