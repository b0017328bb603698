// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.NavigationMenu, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The navigation menu of a map (the maps to go to).
    /// </summary>
    public partial class NavigationMenu : ContextMenu
    {
    }
}
