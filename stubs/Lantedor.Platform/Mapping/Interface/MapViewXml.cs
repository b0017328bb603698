// Stand-in for the host's Lantedor.Mapping.Interface.MapViewXml; the host is not shipped.
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A saved view of a map: its center, scale and area.
    /// </summary>
    public class MapViewXml
    {
        public MapViewXml()
        {
        }

        public MapViewXml(Coordinate center, double scaleFactor, LatLngRectangle viewArea)
        {
            Center = center;
            ScaleFactor = scaleFactor;
            ViewArea = viewArea;
        }

        public Coordinate Center { get; set; }

        public double ScaleFactor { get; set; }

        public LatLngRectangle ViewArea { get; set; }
    }
}
