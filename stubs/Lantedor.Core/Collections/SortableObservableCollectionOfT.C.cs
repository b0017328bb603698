// Stand-in for the base library's Lantedor.Collections.SortableObservableCollection; the maker's base libraries are not shipped.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Collections
{
    public partial class SortableObservableCollection<T>
    {
        /// <summary>
        /// Sorts by a key of the items, in the given direction.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector, ListSortDirection direction)
        {
            var sign = direction == ListSortDirection.Ascending ? 1 : -1;
            Sort(Comparer<T>.Create((x, y) => sign * Comparer<TKey>.Default.Compare(keySelector(x), keySelector(y))));
        }
    }
}
