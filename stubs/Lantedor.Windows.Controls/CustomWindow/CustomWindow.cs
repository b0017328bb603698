// Stand-in for the host's Lantedor.Windows.Controls.CustomWindow.CustomWindow; the host is not shipped.
using System.Windows;

namespace Lantedor.Windows.Controls.CustomWindow
{
    /// <summary>
    /// The platform's styled window.
    /// </summary>
    public class CustomWindow : Window
    {
    }
}
