// Stand-in for the host's designer tool base (Lantedor.Platform.Windows.Controls.Tools); the host is not shipped.
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Tools
{
    /// <summary>
    /// A tool of a <see cref="Designer"/>.
    /// </summary>
    public abstract class DesignerTool : FrameworkElement
    {
    }
}
