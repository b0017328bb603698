// Stand-in for the host control library's visual tree extensions (Lantedor.Windows.Controls); the host is not shipped.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public static class VisualTreeExtensions
    {
        /// <summary>The first visual descendant of type T, breadth first; null when there is none.</summary>
        public static T FindFirstVisualChildOfType<T>(this DependencyObject parent) where T : DependencyObject
        {
            var pending = new Queue<DependencyObject>();
            pending.Enqueue(parent);
            while (pending.Count > 0)
            {
                var current = pending.Dequeue();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                        return found;
                    pending.Enqueue(child);
                }
            }

            return null;
        }
    }
}
