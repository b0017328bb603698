// Stand-in for the host's Lantedor.Mapping.Wkt.Serialization.WktSerializer; the host is not shipped.
namespace Lantedor.Mapping.Wkt.Serialization
{
    /// <summary>
    /// Writes and reads geometries as well-known text.
    /// </summary>
    public partial class WktSerializer
    {
    }
}
