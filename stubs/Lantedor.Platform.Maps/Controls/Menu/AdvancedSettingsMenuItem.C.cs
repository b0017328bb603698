// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.AdvancedSettingsMenuItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Controls.Menu
{
    public partial class AdvancedSettingsMenuItem
    {
        public AdvancedSettingsMenuItem(MapHost mapHost)
        {
        }
    }
}
