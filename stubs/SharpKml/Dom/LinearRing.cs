// Stand-in for SharpKml (not served here): a KML <LinearRing>, a closed line of coordinates.
using System.Xml.Linq;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public class LinearRing : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "LinearRing",
                Coordinates == null ? null : new XElement(KmlNamespace + "coordinates", Coordinates.ToString()));
        }
    }
}
