// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserItemComparer; the host is not shipped.
using System.Collections;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Sorts the browser items by their own order.
    /// </summary>
    public class EntityBrowserItemComparer : IComparer
    {
        public int Compare(object x, object y) => Comparer.Default.Compare(x, y);
    }
}
