// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.IMapVisualObject, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// A map view drawn as a visual that can be selected on the map.
    /// </summary>
    public interface IMapVisualObject
    {
    }
}
