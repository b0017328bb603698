// Stand-in for SharpKml (not served here): a KML <Polygon> with its outer boundary.
using System.Xml.Linq;

namespace SharpKml.Dom
{
    public class Polygon : Geometry
    {
        /// <summary>Whether the polygon is joined to the ground; null leaves it out of the KML.</summary>
        public bool? Extrude { get; set; }

        public OuterBoundary OuterBoundary { get; set; }

        internal override XElement ToXml()
        {
            return new XElement(KmlNamespace + "Polygon",
                Extrude == null ? null : new XElement(KmlNamespace + "extrude", Extrude.Value ? 1 : 0),
                OuterBoundary?.ToXml());
        }
    }
}
