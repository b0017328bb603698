// Stand-in for the host's Lantedor.Mapping.Interface.IMapTreeView; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Synergis.Common.XmlBusinessObjects;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The layer tree of a mapping engine.
    /// </summary>
    public interface IMapTreeView
    {
        Task<IEnumerable<IMapTreeItem>> GetFolderTreeForItems(IEnumerable<IMapTreeItem> items);

        bool MoveItem(IList<IMapTreeItem> items, IMapTreeItem item, VerticalDirection direction);

        Task PopulateItem(IMapTreeItem item, CancellationToken token = default(CancellationToken));

        void SetItemOpacity(IMapTreeItem item, double opacity);

        void SetItemRefreshRate(IMapTreeItem item, TimeSpan refreshRate);

        Task SetItemVisibility(IMapTreeItem item, bool isVisible);

        void SyncMapTreeItems(IMapTreeItem item);

        void ZoomToItem(IMapTreeItem item);
    }
}
