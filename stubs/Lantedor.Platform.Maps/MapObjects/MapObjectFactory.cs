// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MapObjectFactory, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Creates the map objects.
    /// </summary>
    public static partial class MapObjectFactory
    {
    }
}
