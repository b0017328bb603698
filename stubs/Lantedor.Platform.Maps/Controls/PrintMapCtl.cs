// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.PrintMapCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The print button of the map.
    /// </summary>
    public class PrintMapCtl : Control
    {
    }
}
