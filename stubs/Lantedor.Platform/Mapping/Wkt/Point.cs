// Stand-in for the host's Lantedor.Mapping.Wkt.Point; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text point.
    /// </summary>
    public partial class Point : Geometry
    {
    }
}
