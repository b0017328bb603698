// Stand-in for the map module's own Lantedor.Platform.Maps.Controls.GeographicMapCanvas, which was not shipped with the part.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Engine.GreatMaps.Providers.Wms;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IMapObjectView = Lantedor.Mapping.Interface.IMapObjectView;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The map canvas of a geographic (or image) map: the map control, its engine, its layers and the views over it.
    /// </summary>
    public class GeographicMapCanvas : MapCanvas, IDisposable, ILayerSelection
    {
        internal MapControl m_mapCtl;

        public event EventHandler ControlsMarginChanged;

        public event EventHandler LayersLoaded;

        public event EventHandler LayersReset;

        public event EventHandler MapEngineLoaded;

        public event EventHandler RefreshMapObjectsRequested;

        public event EventHandler SelectionChanged;

        public event EventHandler ViewChanged;

        public MapControl MapControl => m_mapCtl;

        public IMapEngine MapEngine { get; private set; }

        public LayerManager LayersManager { get; } = new LayerManager();

        public IMiniMap MiniMap { get; set; }

        public bool IsMiniMapEnabled { get; set; }

        public Guid CurrentMap { get; private set; }

        public Coordinate CenterPoint { get; set; }

        public LatLngRectangle ViewArea { get; set; }

        public double ZoomLevel { get; set; }

        public Thickness ControlsMargin { get; private set; }

        public bool DebugMode { get; set; }

        public bool IsAreaZoomMode { get; set; }

        public bool IsMouseOverControls => false;

        public ObservableCollection<UIElement> ExtraTopMapOverlayControls { get; } = new ObservableCollection<UIElement>();

        public ObservableCollection<UIElement> ExtraBottomMapOverlayControls { get; } = new ObservableCollection<UIElement>();

        public HashSet<IMapObjectView> SelectedItems { get; } = new HashSet<IMapObjectView>();

        public IEnumerable<IMapTreeItem> SpecificMaps { get; private set; }

        public WmsMapProvider WmsProvider { get; private set; }

        public void Initialize(IWorkspace workspace)
        {
        }

        public void Load(IBOMap map)
        {
            CurrentMap = map?.EntityGuid ?? Guid.Empty;
        }

        public void Load(IBOMap map, List<Coordinate> coordinates)
        {
            Load(map);
        }

        public void Close()
        {
            CurrentMap = Guid.Empty;
            SelectedItems.Clear();
        }

        public Task Add(IEnumerable<IMapObjectView> views)
        {
            return Task.CompletedTask;
        }

        public void Remove(IMapObjectView view)
        {
            SelectedItems.Remove(view);
        }

        public void Remove(IEnumerable<IMapObjectView> views)
        {
            foreach (var view in views)
            {
                Remove(view);
            }
        }

        public void Reposition(IEnumerable<IMapObjectView> views, bool onlyVisibleViews)
        {
        }

        public void RepositionLayer(Guid layerId)
        {
        }

        public Task RestoreLayersAsync()
        {
            return Task.CompletedTask;
        }

        public void ApplyDefaultView(MapViewXml defaultView, bool isPreviousView)
        {
        }

        public MapViewXml GetDefaultView()
        {
            return null;
        }

        public LatLngRectangle ComputeAdjustedViewArea(LatLngRectangle viewArea, bool keepRatio)
        {
            return viewArea;
        }

        public void SetControlsOffset(Thickness offset)
        {
            ControlsMargin = offset;
            ControlsMarginChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RecreateWmsProvider(WmsProviderConfiguration configuration, ICredentials credentials)
        {
        }

        public void ShowAdvancedSettingsDialog()
        {
        }

        public void ShowSelectLayersDialog(IMapHost mapHost)
        {
        }

        public void OnExternalKeyDown(KeyEventArgs e)
        {
        }

        public void ZoomIn()
        {
        }

        public void ZoomOut()
        {
        }

        public void Dispose()
        {
        }

        public Task InitializeLayersAsync()
        {
            return Task.CompletedTask;
        }
    }
}
