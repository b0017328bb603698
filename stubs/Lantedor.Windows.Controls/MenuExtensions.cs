// Stand-in for the platform's menu helpers in Lantedor.Windows.Controls; the control library is not shipped.
using System.Collections.Generic;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public static class MenuExtensions
    {
        /// <summary>
        /// Hides the separators at the ends of a menu and those that follow another separator.
        /// This stand-in leaves the menu as it is.
        /// </summary>
        public static void HideUselessSeparators(this IList<Control> items, bool hideCompletely)
        {
        }
    }
}
