// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Tiles.ITileLayout; the host is not shipped.
using System.Collections;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// A page that shows its content in a pattern of tiles.
    /// </summary>
    public interface ITileLayout
    {
        bool IsPropertiesPaneVisible { get; set; }

        ICollection Pattern { get; }

        IList<ITileState> States { get; }

        ITileState SelectedContent { get; }

        void SelectTile(int index);
    }
}
