// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserVirtualView; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Config;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An entity browser view shown as a flat list read page by page from the directory.
    /// </summary>
    public abstract class EntityBrowserVirtualView : EntityBrowserProvider
    {
        readonly List<BrowserItem> m_items = new List<BrowserItem>();

        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData();

        public override bool IsExcludedCheckedItemsSupported => true;

        public override bool IsHierarchical => false;

        public override IEnumerable<BrowserItem> Items => m_items;

        public override void AddItem(BrowserItem item) => m_items.Add(item);

        public override void ClearItems() => m_items.Clear();

        public override bool Contains(Guid id) => m_items.Any(item => item.Guid == id);

        public override void RemoveItem(BrowserItem item) => m_items.Remove(item);

        public override bool TryGetValue(Guid id, out IList<BrowserItem> items)
        {
            items = m_items.Where(item => item.Guid == id).ToList();
            return items.Count > 0;
        }

        public override Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            Filter = filter;
            ClearItems();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The query of one page of the list.
        /// </summary>
        protected virtual EntityPageQuery CreatePageQuery() => new EntityPageQuery();

        /// <summary>
        /// How many entities the list has.
        /// </summary>
        public virtual int FetchCount() => m_items.Count;

        /// <summary>
        /// The filter of the last refresh.
        /// </summary>
        protected EntityBrowserFilter Filter { get; private set; }
    }
}
