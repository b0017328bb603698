// Stand-in for the platform's Lantedor.Windows.Controls.EmoMessageBox; the control library is not shipped.
using System;

namespace Lantedor.Windows.Controls
{
    /// <summary>
    /// The platform's message box. This stand-in shows nothing.
    /// </summary>
    public static class EmoMessageBox
    {
        public static void ShowException(Exception exception)
        {
        }
    }
}
