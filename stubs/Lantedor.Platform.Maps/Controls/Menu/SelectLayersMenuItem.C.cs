// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.SelectLayersMenuItem, which was not shipped with the part.
namespace Lantedor.Platform.Maps.Controls.Menu
{
    public partial class SelectLayersMenuItem
    {
        public SelectLayersMenuItem(MapHost mapHost)
        {
        }
    }
}
