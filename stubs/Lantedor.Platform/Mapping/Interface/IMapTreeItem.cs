// Stand-in for the host's Lantedor.Mapping.Interface.IMapTreeItem; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// An entry of the layer tree (a map, a folder or a layer).
    /// </summary>
    public interface IMapTreeItem : IDisposable
    {
        Guid Configurer { get; }

        string Id { get; }

        string Title { get; }

        string Path { get; }

        MapTreeItemType Type { get; }

        bool IsChecked { get; set; }

        bool IsPartialChecked { get; }

        bool IsCheckedOrPartialChecked { get; }

        bool IsContainer { get; }

        bool IsEmpty { get; }

        bool IsLayer { get; }

        bool IsMap { get; }

        IList<IMapTreeItem> Items { get; }

        int Opacity { get; }

        IMapTreeItem Parent { get; set; }

        int Priority { get; set; }

        TimeSpan RefreshRate { get; }

        IList<VisibleLayer> VisibleLayers { get; }

        void Add(IMapTreeItem item);

        void UpdateChildren();
    }
}
