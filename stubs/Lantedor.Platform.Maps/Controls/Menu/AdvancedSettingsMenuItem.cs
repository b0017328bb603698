// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.AdvancedSettingsMenuItem, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    /// <summary>
    /// The menu item that opens the advanced map settings.
    /// </summary>
    public class AdvancedSettingsMenuItem : MenuItem
    {
        public AdvancedSettingsMenuItem(MapHost mapHost)
        {
        }
    }
}
