// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.RestoreDefaultPosition, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The button that restores the default view of the map.
    /// </summary>
    public class RestoreDefaultPosition : Control
    {
    }
}
