// Stand-in for the host's Lantedor.Epsilon.Common.DatastoreProxy.DependencyObjectHelper; the host is not shipped.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Epsilon.Common.DatastoreProxy
{
    public static class DependencyObjectHelper
    {
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject => Enumerable.Empty<T>();
    }
}
