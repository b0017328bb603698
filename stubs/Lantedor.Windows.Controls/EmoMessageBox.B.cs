// Stand-in for the platform's Lantedor.Windows.Controls.EmoMessageBox (the message box of the workspace); the control library is not shipped.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static partial class EmoMessageBox
    {
        public static EmoMessageBoxResult Show(string message, string details, string caption, EmoMessageBoxImage image, Window owner) => new EmoMessageBoxResult();
    }
}
