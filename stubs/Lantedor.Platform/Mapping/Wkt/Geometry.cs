// Stand-in for the host's Lantedor.Mapping.Wkt.Geometry; the host is not shipped.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mapping.Wkt.Serialization;

namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text geometry.
    /// </summary>
    public abstract class Geometry
    {
        /// <summary>Reads a geometry from text in the serializer's format.</summary>
        public static Geometry Deserialize<TSerializer>(string text) where TSerializer : WktSerializer, new()
        {
            return new TSerializer().Deserialize(text);
        }

        /// <summary>A multi-polygon of the given polygons, or null when there are none given.</summary>
        public static Geometry FromPolygons(IEnumerable<Polygon> polygons)
        {
            return polygons == null ? null : new MultiPolygon(polygons);
        }

        /// <summary>Writes this geometry as text in the serializer's format.</summary>
        public string SerializeString<TSerializer>() where TSerializer : WktSerializer, new()
        {
            return new TSerializer().Serialize(this);
        }

        /// <summary>The polygons of this geometry: itself, a multi-polygon's members, or none.</summary>
        public IList<Polygon> ToPolygons()
        {
            if (this is MultiPolygon multiPolygon)
            {
                return multiPolygon.Geometries.ToList();
            }

            return this is Polygon polygon ? new List<Polygon> { polygon } : new List<Polygon>();
        }
    }
}
