// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.TileBubbleHost; the host is not shipped.
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Hosts the tile bubble of a map view: the tile box and the bubble around it.
    /// </summary>
    public class TileBubbleHost
    {
        public TileBoxControl TileBox { get; } = new TileBoxControl();

        public TileBubble Bubble { get; } = new TileBubble();

        public void Attach(IMapObjectView view, IMapHost host, ITileContentGroup content)
        {
            TileBox.AssociateView(view);
        }
    }
}
