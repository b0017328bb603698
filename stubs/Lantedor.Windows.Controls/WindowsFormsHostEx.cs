// Stand-in for the host's Lantedor.Windows.Controls.WindowsFormsHostEx; the host is not shipped.
using System.Windows.Forms.Integration;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The platform's host of Windows Forms controls.
    /// </summary>
    public class WindowsFormsHostEx : WindowsFormsHost
    {
    }
}
