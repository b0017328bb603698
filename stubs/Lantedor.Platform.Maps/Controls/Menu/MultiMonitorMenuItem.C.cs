// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.Menu.MultiMonitorMenuItem, which was not shipped with the part.
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Controls.Menu
{
    public partial class MultiMonitorMenuItem
    {
        public MultiMonitorMenuItem(IMapPage mapPage)
        {
        }
    }
}
