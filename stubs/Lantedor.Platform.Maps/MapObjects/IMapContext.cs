// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IMapContext, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// The map a view is created for.
    /// </summary>
    public interface IMapContext
    {
    }
}
