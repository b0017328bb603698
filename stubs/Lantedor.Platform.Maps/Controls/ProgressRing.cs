// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.ProgressRing, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The busy ring of the splash screen.
    /// </summary>
    public class ProgressRing : Control
    {
    }
}
