// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.DirectionCancelButton, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The cancel button of the direction tool.
    /// </summary>
    public class DirectionCancelButton : Control
    {
    }
}
