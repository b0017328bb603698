// Stand-in for SharpKml (not served here): the <outerBoundaryIs> of a KML polygon.
using System.Xml.Linq;

namespace SharpKml.Dom
{
    public class OuterBoundary : Element
    {
        public LinearRing LinearRing { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "outerBoundaryIs", LinearRing?.ToXml());
        }
    }
}
