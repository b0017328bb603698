// Stand-in for the host's Lantedor.Mapping.Wkt.Geometry; the host is not shipped.
namespace Lantedor.Mapping.Wkt
{
    /// <summary>
    /// A well-known-text geometry.
    /// </summary>
    public abstract partial class Geometry
    {
    }
}
