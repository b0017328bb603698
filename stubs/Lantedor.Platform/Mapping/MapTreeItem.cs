// Stand-in for the host's Lantedor.Mapping.MapTreeItem; the host is not shipped.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Mapping
{
    /// <summary>
    /// An entry of the layer tree (a map, a folder or a layer).
    /// </summary>
    public class MapTreeItem : DependencyObject, IMapTreeItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(MapTreeItem), new PropertyMetadata(false));

        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register(nameof(Opacity), typeof(int), typeof(MapTreeItem), new PropertyMetadata(100));

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(MapTreeItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(MapTreeItem), new PropertyMetadata(false));

        private readonly ObservableCollection<IMapTreeItem> m_items = new ObservableCollection<IMapTreeItem>();

        public MapTreeItem(Guid configurer)
            : this(configurer, null)
        {
        }

        public MapTreeItem(Guid configurer, IMapTreeItem parent)
        {
            Configurer = configurer;
            Parent = parent;
            Children = new ListCollectionView(m_items);
        }

        public Guid Configurer { get; }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Path { get; set; }

        public ImageSource Icon { get; set; }

        public MapTreeItemType Type { get; set; }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public bool IsPartialChecked { get; set; }

        public bool IsCheckedOrPartialChecked => IsChecked || IsPartialChecked;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsSelectable { get; set; }

        public bool IsLayerConfigurable { get; set; } = true;

        public bool IsFetchingChildren { get; set; }

        public bool IsEmpty { get; private set; }

        public bool IsMap => Type == MapTreeItemType.Map;

        public bool IsLayer => Type == MapTreeItemType.Layer || Type == MapTreeItemType.LocalLayer || Type == MapTreeItemType.WebLayer;

        public bool IsContainer => Type == MapTreeItemType.LayerGroup || Type == MapTreeItemType.WmsLayerGroup;

        public IList<IMapTreeItem> Items => m_items;

        public ListCollectionView Children { get; }

        public int Opacity
        {
            get => (int)GetValue(OpacityProperty);
            set => SetValue(OpacityProperty, value);
        }

        public IMapTreeItem Parent { get; set; }

        public int Priority { get; set; }

        public TimeSpan RefreshRate { get; set; }

        public IList<VisibleLayer> VisibleLayers { get; set; }

        public static MapTreeItem CreateLoadingWheelItem(IMapTreeItem parent)
        {
            return new MapTreeItem(parent?.Configurer ?? Guid.Empty, parent) { IsEmpty = true };
        }

        public void Add(IMapTreeItem item)
        {
            m_items.Add(item);
        }

        public void UpdateChildren()
        {
            Children.Refresh();
        }

        /// <summary>
        /// Sets the check state from the children: checked when any child is, partial when not all are.
        /// </summary>
        public void UpdateCheckState()
        {
            var children = m_items.Where(i => !i.IsEmpty).ToList();
            if (children.Count == 0)
            {
                return;
            }

            IsChecked = children.Any(i => i.IsCheckedOrPartialChecked);
            IsPartialChecked = IsChecked && !children.All(i => i.IsChecked && !i.IsPartialChecked);
        }

        public void UpdateCheckStateRecursively()
        {
            foreach (var child in m_items.OfType<MapTreeItem>())
            {
                child.UpdateCheckStateRecursively();
            }

            UpdateCheckState();
        }

        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
            foreach (var item in m_items)
            {
                item.Dispose();
            }
        }
    }
}
