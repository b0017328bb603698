// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.ZoomOutCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The zoom-out button of the map.
    /// </summary>
    public class ZoomOutCtl : Control
    {
    }
}
