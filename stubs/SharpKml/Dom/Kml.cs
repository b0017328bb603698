// Stand-in for SharpKml (not served here): the <kml> root element, holding one feature.
using System.Xml.Linq;

namespace SharpKml.Dom
{
    public class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "kml", Feature?.ToXml());
        }
    }
}
