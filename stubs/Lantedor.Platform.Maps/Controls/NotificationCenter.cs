// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.NotificationCenter, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The notification list of the map.
    /// </summary>
    public class NotificationCenter : Control
    {
    }
}
