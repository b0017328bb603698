// Stand-in for the host's Lantedor.Mapping.Wkt.MultiPolygon; the host is not shipped.
using System.Collections.Generic;

namespace Lantedor.Mapping.Wkt
{
    public partial class MultiPolygon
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
