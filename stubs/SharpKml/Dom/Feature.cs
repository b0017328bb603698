// Stand-in for SharpKml (not served here): the base of the KML features (folders, placemarks).
namespace SharpKml.Dom
{
    public abstract class Feature : Element
    {
    }
}
