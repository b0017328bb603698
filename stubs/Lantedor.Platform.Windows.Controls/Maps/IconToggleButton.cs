// Stand-in for the host's Lantedor.Platform.Windows.Controls.Maps.IconToggleButton; the host is not shipped.
using System.Windows.Controls.Primitives;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// A toggle button showing an icon, over a map.
    /// </summary>
    public class IconToggleButton : ToggleButton
    {
    }
}
