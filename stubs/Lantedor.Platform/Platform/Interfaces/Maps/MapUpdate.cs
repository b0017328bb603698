// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.MapUpdate; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A change of a map object.
    /// </summary>
    public partial class MapUpdate
    {
    }
}
