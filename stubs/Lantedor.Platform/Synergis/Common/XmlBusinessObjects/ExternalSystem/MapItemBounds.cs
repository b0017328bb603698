// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.MapItemBounds; the host is not shipped.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The bounds of a map item as the map manager stores them.
    /// </summary>
    public partial class MapItemBounds
    {
    }
}
