// Stand-in for the host's Lantedor.Windows.Controls.Tabs; the host is not shipped.
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// A tab strip.
    /// </summary>
    public class Tabs : TabControl
    {
    }
}
