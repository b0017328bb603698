// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.MiniMapStateMenuItem, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that shows or hides the mini map.
    /// </summary>
    public partial class MiniMapStateMenuItem : MenuItem
    {
    }
}
