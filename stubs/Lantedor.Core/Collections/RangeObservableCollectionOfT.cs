// Stand-in for the base library's Lantedor.Collections.RangeObservableCollection; the maker's base libraries are not shipped.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Lantedor.Collections
{
    /// <summary>
    /// An observable collection that adds or removes many items with one change notification.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Items.Add(item);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Returns true when at least one item was removed.
        /// </summary>
        public bool Remove(IEnumerable<T> items)
        {
            bool removed = false;
            foreach (var item in items.ToList())
            {
                removed |= Items.Remove(item);
            }

            if (removed)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }

            return removed;
        }
    }
}
