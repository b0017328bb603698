// Stand-in for the host's Lantedor.Platform.Windows.Controls.EntityBrowserHierarchicalView; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An entity browser view shown as a tree: root items, then each entity under its parents.
    /// </summary>
    public abstract class EntityBrowserHierarchicalView : EntityBrowserProvider
    {
        readonly Dictionary<Guid, IList<BrowserItem>> m_items = new Dictionary<Guid, IList<BrowserItem>>();

        public override bool IsExcludedCheckedItemsSupported => false;

        public override bool IsHierarchical => true;

        public override IEnumerable<BrowserItem> Items => m_items.Values.SelectMany(items => items);

        public override void AddItem(BrowserItem item)
        {
            IList<BrowserItem> items;
            if (!m_items.TryGetValue(item.Guid, out items))
            {
                m_items[item.Guid] = items = new List<BrowserItem>();
            }

            items.Add(item);
        }

        public override void ClearItems()
        {
            m_items.Clear();
        }

        public override bool Contains(Guid id) => m_items.ContainsKey(id);

        public override void RemoveItem(BrowserItem item)
        {
            IList<BrowserItem> items;
            if (m_items.TryGetValue(item.Guid, out items) && items.Remove(item) && items.Count == 0)
            {
                m_items.Remove(item.Guid);
            }
        }

        public override bool TryGetValue(Guid id, out IList<BrowserItem> items) => m_items.TryGetValue(id, out items);

        /// <summary>
        /// Shows the root items again.
        /// </summary>
        public override Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ClearItems();
            foreach (var item in CreateRootItems())
            {
                AddItem(item);
            }

            return Task.CompletedTask;
        }

        protected virtual List<BrowserItem> CreateRootItems() => new List<BrowserItem>();

        protected virtual BrowserItem GetRootItem(Guid entityGuid) => null;

        protected virtual List<Guid> GetParents(IBOEntity entity) => new List<Guid>();

        protected virtual List<Guid> GetChildren(IBOEntity entity) => new List<Guid>();

        public void StartRefresh() => OnRefreshing();

        public void StopRefresh() => OnRefreshed();
    }
}
