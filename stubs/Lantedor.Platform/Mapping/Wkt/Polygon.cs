// Stand-in for the host's Lantedor.Mapping.Wkt.Polygon; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text polygon.
    /// </summary>
    public partial class Polygon : Geometry
    {
    }
}
