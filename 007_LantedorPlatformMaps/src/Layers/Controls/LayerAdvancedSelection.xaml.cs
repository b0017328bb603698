/*
 * A WPF user control that pushes a map layer's auto-refresh, refresh-rate and opacity settings
 * onto its MapTreeItem and, when MapEngine also implements IMapTreeView, onto the map tree. Each
 * of the three registered callbacks casts the sender and forwards to an instance handler. That
 * handler copies the value onto MapTreeItem, awaits PopulateItem and then applies the setting
 * through the tree view. MapTreeItem must be set before the properties change; otherwise the
 * handlers only mark IsDirty, and nothing here clears that flag.
 */
using System.Threading.Tasks;
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Maps.Layers.Controls
{
    /// <summary>
    /// Interaction logic for LayerAdvancedSelection.xaml
    /// </summary>
    public partial class LayerAdvancedSelection : UserControl
    {
        #region DependencyProperties
        public static readonly DependencyProperty IsAutoRefreshProperty =
            DependencyProperty.Register("IsAutoRefresh", typeof(bool), typeof(LayerAdvancedSelection), new PropertyMetadata(false, OnIsAutoRefreshPropertyChanged));

        /// <summary>
        /// An integer percentage defaulting to 100; OnSliderOpacityValueChanged divides it by 100
        /// for the tree view, so 50 becomes 0.5.
        /// </summary>
        public static readonly DependencyProperty LayerOpacityProperty =
            DependencyProperty.Register("LayerOpacity", typeof(int), typeof(LayerAdvancedSelection), new PropertyMetadata(100, OnOpacityValueChanged));

        /// <summary>
        /// Zero is the default, and OnIsAutoRefreshChanged writes zero whenever auto refresh is
        /// switched off.
        /// </summary>
        public static readonly DependencyProperty RefreshRateProperty =
           DependencyProperty.Register("RefreshRate", typeof(TimeSpan), typeof(LayerAdvancedSelection), new PropertyMetadata(TimeSpan.Zero, OnRefreshRateValueChanged));

        public bool IsAutoRefresh
        {
            get { return (bool)this.GetValue(IsAutoRefreshProperty); }
            set { this.SetValue(IsAutoRefreshProperty, value); }
        }

        public int LayerOpacity
        {
            get { return (int)this.GetValue(LayerOpacityProperty); }
            set { this.SetValue(LayerOpacityProperty, value); }
        }

        public MapTreeItem MapTreeItem
        {
            get { return (MapTreeItem)this.GetValue(MapTreeItemProperty); }
            set { this.SetValue(MapTreeItemProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, so assigning it runs no handler. The handlers reach the map tree
        /// only when this engine can be cast to IMapTreeView.
        /// </summary>
        public IMapEngine MapEngine { get; set; }
        
        /// <summary>
        /// Registered without metadata, so assigning MapTreeItem raises no callback and does not
        /// push the current opacity or refresh rate onto the new item.
        /// </summary>
        public static readonly DependencyProperty MapTreeItemProperty =
          DependencyProperty.Register("MapTreeItem", typeof(MapTreeItem), typeof(LayerAdvancedSelection));

        #endregion

        public TimeSpan RefreshRate 
        {
            get { return (TimeSpan)this.GetValue(RefreshRateProperty); } 
            set { this.SetValue(RefreshRateProperty, value); }
        }

        public bool IsDirty { get; set; }

        public LayerAdvancedSelection()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Called when IsAutoRefresh property changed
        /// </summary>
        /// <param name="d">The dependency object</param>
        /// <param name="e">The event args</param>
        private static void OnIsAutoRefreshPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layerAdvancedSelection = d as LayerAdvancedSelection;
            if(layerAdvancedSelection != null)
            {
                layerAdvancedSelection.OnIsAutoRefreshChanged();
            }
        }

        /// <summary>
        /// Called when RefreshRateValue property changed
        /// </summary>
        /// <param name="d">The dependency object</param>
        /// <param name="e">The event args</param>
        private static void OnRefreshRateValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layerAdvancedSelection = d as LayerAdvancedSelection;
            if (layerAdvancedSelection != null)
            {
                layerAdvancedSelection.RefreshRateValueChanged();
            }
        }

        /// <summary>
        /// Called when when Opacity Slider position property changed
        /// </summary>
        /// <param name="d">The dependency object</param>
        /// <param name="e">The event args</param>
        private static void OnOpacityValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var layerAdvancedSelection = d as LayerAdvancedSelection;
            if (layerAdvancedSelection != null)
            {
                // OnSliderOpacityValueChanged returns a Task, which is handed to FireAndForget so
                // this static callback returns at once instead of awaiting it.
                TaskEx.FireAndForget(layerAdvancedSelection.OnSliderOpacityValueChanged());
            }
        }
        
        /// <summary>
        /// Called when the auto refresh is checked/unchecked
        /// </summary>
        private async void OnIsAutoRefreshChanged()
        {
            // Set before the null check, so the control reports dirty even when no item is bound.
            IsDirty = true;
            if (MapTreeItem != null)
            {
                if (IsAutoRefresh == false)
                {
                    MapTreeItem.RefreshRate = new TimeSpan(0, 0, 0, 0);
                    // Writing RefreshRate re-enters RefreshRateValueChanged through its callback,
                    // which writes zero to the item again and calls PopulateItem and
                    // SetItemRefreshRate. If RefreshRate was already zero, WPF raises no change
                    // and that second pass does not happen.
                    RefreshRate = new TimeSpan(0, 0, 0, 0);
                    var mapTreeView = MapEngine as IMapTreeView;
                    if (mapTreeView != null)
                    {
                        await mapTreeView.PopulateItem(MapTreeItem);
                        mapTreeView.SetItemRefreshRate(MapTreeItem, new TimeSpan(0, 0, 0, 0));
                    }
                }
                else
                {
                    var mapTreeView = MapEngine as IMapTreeView;
                    if (mapTreeView != null)
                    {
                        await mapTreeView.PopulateItem(MapTreeItem);

                        // Enabling auto refresh with a zero rate would leave the layer without
                        // refresh, so a default is applied: TimeSpan(0, 0, 5, 0) is 0 days, 0
                        // hours, 5 minutes, 0 seconds. The rate is read only after PopulateItem
                        // has been awaited.
                        if (MapTreeItem.RefreshRate == new TimeSpan(0, 0, 0, 0))
                        {
                            MapTreeItem.RefreshRate = new TimeSpan(0, 0, 5, 0);
                            // As in the disabled branch, this assignment also triggers
                            // RefreshRateValueChanged.
                            RefreshRate = new TimeSpan(0, 0, 5, 0);
                        }
                        mapTreeView.SetItemRefreshRate(MapTreeItem, MapTreeItem.RefreshRate);
                    }
                }
            }
        }

        /// <summary>
        /// Called when the Opacity Slider is moved
        /// </summary>
        private async Task OnSliderOpacityValueChanged()
        {
            IsDirty = true;
            if (MapTreeItem != null)
            {
                MapTreeItem.Opacity = LayerOpacity;
                var mapTreeView = MapEngine as IMapTreeView;
                if (mapTreeView != null)
                {
                    await mapTreeView.PopulateItem(MapTreeItem);
                    // The 0–100 slider value becomes a 0–1 fraction, and it is applied only after
                    // PopulateItem completes.
                    mapTreeView.SetItemOpacity(MapTreeItem, LayerOpacity / 100d);
                }
            }
        }

        /// <summary>
        /// Handles PreviewMousMove to escape the event so nothing happens outside the timespanpicker
        /// </summary>
        /// <remarks>
        /// Tooltip controls timespanpicker and timespan picker controls mouse
        /// </remarks>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void OnTimeSpanPickerMouseMove(object sender, MouseEventArgs e)
        {
            // Marking the event handled stops mouse moves inside the time span picker from
            // bubbling up to the surrounding controls.
            e.Handled = true;
        }
        
        /// <summary>
        /// Called when the RefreshRate property value is changed
        /// </summary>
        private async void RefreshRateValueChanged()
        {
            // Unlike the other two handlers, this one does not set IsDirty, so a rate change alone
            // leaves the flag as it was.
            if (MapTreeItem != null)
            {
                MapTreeItem.RefreshRate = RefreshRate;
                var mapTreeView = MapEngine as IMapTreeView;
                if (mapTreeView != null)
                {
                    await mapTreeView.PopulateItem(MapTreeItem);
                    mapTreeView.SetItemRefreshRate(MapTreeItem, RefreshRate);
                }
            }
        }
    }
}
