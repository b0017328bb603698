// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.ITileMapObjectView; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A map view that shows a tile.
    /// </summary>
    public interface ITileMapObjectView : IMapObjectView
    {
        ITileContentGroup RetrieveContent();
    }
}
