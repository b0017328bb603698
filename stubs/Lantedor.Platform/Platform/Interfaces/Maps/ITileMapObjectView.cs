// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.ITileMapObjectView; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map view that shows a tile.
    /// </summary>
    public partial interface ITileMapObjectView : IMapObjectView
    {
    }
}
