// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.DirectionEndOfLineButton, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The end-of-line button of the direction tool.
    /// </summary>
    public class DirectionEndOfLineButton : Control
    {
    }
}
