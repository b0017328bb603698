// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.TileBoxControl; the host is not shipped.
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// The box that shows a tile for a map view.
    /// </summary>
    public class TileBoxControl : Control
    {
        public ContentControl Tile { get; } = new ContentControl();

        public IMapObjectView View { get; private set; }

        public ITileState State { get; set; }

        public bool IsPinned { get; set; }

        public void AssociateView(IMapObjectView view)
        {
            View = view;
        }
    }
}
