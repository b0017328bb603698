// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.LabelCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The label shown over a custom map.
    /// </summary>
    public class LabelCtl : Control
    {
    }
}
