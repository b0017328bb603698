// Stand-in for the host's Lantedor.Windows.Controls.IMapControlContext; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace.Pages;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The map a control is placed on.
    /// </summary>
    public interface IMapControlContext
    {
        IPage Page { get; }

        ITileState TileState { get; }
    }
}
