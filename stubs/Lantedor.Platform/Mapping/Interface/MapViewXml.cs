// Stand-in for the host's Lantedor.Mapping.Interface.MapViewXml; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A saved view of a map (center, scale, area).
    /// </summary>
    public class MapViewXml
    {
    }
}
