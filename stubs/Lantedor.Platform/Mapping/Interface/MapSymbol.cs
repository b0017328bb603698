// Stand-in for the host's Lantedor.Mapping.Interface.MapSymbol; the host is not shipped.
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A symbol (placemark) of a KML layer.
    /// </summary>
    public class MapSymbol
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public Coordinate LatLng { get; set; }

        public MapIcon IconUri { get; set; }
    }
}
