// Stand-in for the host's Lantedor.Platform.Windows.Controls.IconButton; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A button showing an icon.
    /// </summary>
    public class IconButton : Button
    {
    }
}
