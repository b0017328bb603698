// Stand-in for the host's Lantedor.Mapping.Wkt.MultiPolygon; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text multi-polygon.
    /// </summary>
    public partial class MultiPolygon : Geometry
    {
    }
}
