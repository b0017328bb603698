// Stand-in for the map module's own Lantedor.Platform.Maps.Tiles.IMapProvider, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// A tile provider of a map.
    /// </summary>
    public interface IMapProvider
    {
    }
}
