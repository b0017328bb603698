// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.CanvasMiniMap, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The mini map shown in a corner of the map.
    /// </summary>
    public class CanvasMiniMap : Control
    {
    }
}
