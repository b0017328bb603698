// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.ITileMapObjectViewCallback, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// A map view told when its tile opens and closes.
    /// </summary>
    public interface ITileMapObjectViewCallback
    {
    }
}
