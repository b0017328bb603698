// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.MapCanvas, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The canvas that holds the map and the items drawn over it.
    /// </summary>
    public class MapCanvas : Canvas
    {
    }
}
