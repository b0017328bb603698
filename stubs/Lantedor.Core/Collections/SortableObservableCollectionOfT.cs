// Stand-in for the base library's Lantedor.Collections.SortableObservableCollection; the maker's base libraries are not shipped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Lantedor.Collections
{
    /// <summary>
    /// An observable collection that sorts itself in place.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort()
        {
            Sort(Comparer<T>.Default);
        }

        public void Sort(IComparer<T> comparer)
        {
            var sorted = Items.OrderBy(item => item, comparer).ToList();
            Items.Clear();
            foreach (var item in sorted)
            {
                Items.Add(item);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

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
