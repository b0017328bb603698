// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IMapObjectProvider, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// The owner that provides map objects (a map host, a layer builder).
    /// </summary>
    public interface IMapObjectProvider
    {
    }
}
