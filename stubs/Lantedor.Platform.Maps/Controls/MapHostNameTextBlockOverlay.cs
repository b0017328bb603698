// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.MapHostNameTextBlockOverlay, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The name of the map shown on the splash screen.
    /// </summary>
    public class MapHostNameTextBlockOverlay : Control
    {
    }
}
