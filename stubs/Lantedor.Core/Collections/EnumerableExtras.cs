// Stand-in for the host's Lantedor.Collections.EnumerableExtras; the host is not shipped.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Collections
{
    public static class EnumerableExtras
    {
        public static IEnumerable<T> Cast<T>(IEnumerable source) => source == null ? Enumerable.Empty<T>() : source.Cast<T>();
    }
}
