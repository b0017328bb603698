// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.AreaFromAddress, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Finds an area from an address typed over the map.
    /// </summary>
    public class AreaFromAddress : Control
    {
    }
}
