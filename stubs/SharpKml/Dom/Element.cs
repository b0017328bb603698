// Stand-in for SharpKml (not served here): the base of every KML element, with its XML form in
// the KML 2.2 namespace. Elements this stand-in does not know are skipped when reading.
using System.Linq;
using System.Xml.Linq;
using SharpKml.Base;

namespace SharpKml.Dom
{
    public abstract class Element
    {
        internal static readonly XNamespace KmlNamespace = "http://www.opengis.net/kml/2.2";

        internal abstract XElement ToXml();

        /// <summary>The element for an XML element (matched by local name), or null when unknown.</summary>
        internal static Element Parse(XElement xml)
        {
            switch (xml.Name.LocalName)
            {
                case "kml":
                    return new Kml { Feature = FirstChild<Feature>(xml) };
                case "Folder":
                    var folder = new Folder();
                    foreach (Feature feature in xml.Elements().Select(Parse).OfType<Feature>())
                    {
                        folder.AddFeature(feature);
                    }

                    return folder;
                case "Placemark":
                    return new Placemark { Geometry = FirstChild<Geometry>(xml) };
                case "Polygon":
                    string extrude = xml.Elements().FirstOrDefault(e => e.Name.LocalName == "extrude")?.Value.Trim();
                    return new Polygon { OuterBoundary = FirstChild<OuterBoundary>(xml), Extrude = extrude == null ? (bool?)null : extrude == "1" || extrude == "true" };
                case "outerBoundaryIs":
                    return new OuterBoundary { LinearRing = FirstChild<LinearRing>(xml) };
                case "LinearRing":
                    XElement coordinates = xml.Elements().FirstOrDefault(e => e.Name.LocalName == "coordinates");
                    return new LinearRing { Coordinates = coordinates == null ? null : CoordinateCollection.Parse(coordinates.Value) };
                default:
                    return null;
            }
        }

        static T FirstChild<T>(XElement xml) where T : Element
        {
            return xml.Elements().Select(Parse).OfType<T>().FirstOrDefault();
        }
    }
}
