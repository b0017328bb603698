// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.TileBoxControl; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public partial class TileBoxControl : Control
    {
    }
}
