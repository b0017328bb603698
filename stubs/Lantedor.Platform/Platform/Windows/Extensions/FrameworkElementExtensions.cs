// Stand-in for the host's Lantedor.Platform.Windows.Extensions.FrameworkElementExtensions; the host is not shipped.
using System.Windows;
using Lantedor.Windows.Data.VisualTree;

namespace Lantedor.Platform.Windows.Extensions
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// The nearest ancestor of that type, or null.
        /// </summary>
        public static T FindAncestor<T>(this FrameworkElement element)
            where T : DependencyObject
        {
            return VisualTreeExtensions.FindAncestor<T>(element);
        }
    }
}
