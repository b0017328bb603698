// Stand-in for the host's Lantedor.Mapping.Wkt.MultiPolygon; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text multi-polygon.
    /// </summary>
    public class MultiPolygon : Geometry
    {
        public MultiPolygon()
        {
        }

        public MultiPolygon(IEnumerable<Polygon> polygons)
        {
            Geometries.AddRange(polygons);
        }

        public List<Polygon> Geometries { get; } = new List<Polygon>();
    }
}
