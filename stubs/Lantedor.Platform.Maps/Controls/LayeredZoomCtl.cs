// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.LayeredZoomCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The zoom slider of the map.
    /// </summary>
    public class LayeredZoomCtl : Control
    {
    }
}
