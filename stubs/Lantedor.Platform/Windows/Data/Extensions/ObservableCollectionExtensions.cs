// Stand-in for the host's Lantedor.Windows.Data.Extensions collection extensions; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lantedor.Windows.Data.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Sorts the collection in place, moving items so that bound views follow.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sorted = new List<T>(collection);
            sorted.Sort(comparison);
            for (int i = 0; i < sorted.Count; i++)
            {
                int oldIndex = collection.IndexOf(sorted[i]);
                if (oldIndex != i)
                {
                    collection.Move(oldIndex, i);
                }
            }
        }
    }
}
