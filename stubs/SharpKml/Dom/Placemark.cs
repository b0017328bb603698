// Stand-in for SharpKml (not served here): a KML <Placemark>, a feature with a geometry.
using System.Xml.Linq;

namespace SharpKml.Dom
{
    public class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "Placemark", Geometry?.ToXml());
        }
    }
}
