// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.ShowNavigationToolCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The button that shows the navigation tools of the map.
    /// </summary>
    public class ShowNavigationToolCtl : Control
    {
    }
}
