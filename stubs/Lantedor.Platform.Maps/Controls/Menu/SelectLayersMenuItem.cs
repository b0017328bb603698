// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.SelectLayersMenuItem, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that opens the layer selection.
    /// </summary>
    public class SelectLayersMenuItem : MenuItem
    {
        public SelectLayersMenuItem(MapHost mapHost)
        {
        }
    }
}
