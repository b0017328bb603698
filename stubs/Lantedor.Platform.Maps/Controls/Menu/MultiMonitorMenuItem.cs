// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.MultiMonitorMenuItem, which was not shipped with the part.
using System.Windows.Controls;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that shows the map on another monitor.
    /// </summary>
    public class MultiMonitorMenuItem : MenuItem
    {
        public MultiMonitorMenuItem(IMapPage mapPage)
        {
        }
    }
}
