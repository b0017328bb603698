// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.RoutingCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The routing panel of the map.
    /// </summary>
    public class RoutingCtl : Control
    {
    }
}
