// Stand-in for the host's Lantedor.Windows.Controls.Modal (the modal windows that host controls); the host is not shipped.
using System.Windows;

namespace Lantedor.Windows.Controls
{
    public static class Modal
    {
        /// <summary>
        /// Closes the modal window that shows the element, with the given result.
        /// </summary>
        public static void Close(FrameworkElement content, EmoMessageBoxInput result)
        {
        }
    }
}
