// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.MapOverlayElement_Buttons, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The buttons of a visual patrolling entry.
    /// </summary>
    public class MapOverlayElement_Buttons : Control
    {
    }
}
