// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.MapLayersSelector, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The layer picker shown over the map.
    /// </summary>
    public class MapLayersSelector : Control
    {
    }
}
