// Stand-in for the map module's own Lantedor.Platform.Maps.Viewers.Bubbles.MapBubbleControl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Viewers.Bubbles
{
    /// <summary>
    /// The bubble (tile or notification) shown beside a map item.
    /// </summary>
    public class MapBubbleControl : ContentControl
    {
    }
}
