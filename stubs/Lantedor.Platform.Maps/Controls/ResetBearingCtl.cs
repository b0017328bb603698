// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.ResetBearingCtl, which was not shipped with the part.
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The button that turns the map back to the north.
    /// </summary>
    public class ResetBearingCtl : Control
    {
    }
}
