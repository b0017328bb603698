// Stand-in for SharpKml (not served here): the base of the KML geometries a placemark holds.
namespace SharpKml.Dom
{
    public abstract class Geometry : Element
    {
    }
}
