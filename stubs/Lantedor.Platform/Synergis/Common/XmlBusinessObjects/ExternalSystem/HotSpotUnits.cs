// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.HotSpotUnits; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The unit of a KML icon's hot spot.
    /// </summary>
    public enum HotSpotUnits
    {
        Pixels,
        Fraction,
        Inches
    }
}
