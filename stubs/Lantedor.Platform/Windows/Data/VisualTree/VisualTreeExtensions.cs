// Stand-in for the host's Lantedor.Windows.Data.VisualTree extensions; the host is not shipped.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Lantedor.Windows.Data.VisualTree
{
    /// <summary>
    /// Walks up the visual tree (the logical tree where an element has no visual parent).
    /// </summary>
    public static class VisualTreeExtensions
    {
        public static T FindAncestor<T>(this DependencyObject element)
            where T : DependencyObject
        {
            return element?.FindParent<T>();
        }

        public static T FindParent<T>(this DependencyObject element, bool includeSelf = false)
            where T : DependencyObject
        {
            var current = includeSelf ? element : GetParent(element);
            while (current != null && !(current is T))
            {
                current = GetParent(current);
            }

            return current as T;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }
    }
}
