namespace Lantedor.Platform.Maps.Controls
{
    using Lantedor.Configuration;
    using Lantedor.Diagnostics;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Geometry;
    using Lantedor.Mapping.Interface;
    using Lantedor.Mapping.Layers;
    using Lantedor.Net;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Configuration;
    using Lantedor.Platform.Maps.Controls.Floors;
    using Lantedor.Platform.Maps.Interfaces;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.Logic;
    using Lantedor.Platform.Maps.Logic.Cluster;
    using Lantedor.Platform.Maps.View.Items;
    using Lantedor.Platform.Maps.View.Items.Tracking;
    using Lantedor.Platform.Resources;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Synergis.Configuration.ApplicationSettings;
    using Lantedor.Synergis.Configuration.Settings.Sections;
    using Lantedor.Synergis.Routables;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Windows.Controls;
    using GMap.NET;
    using GMap.NET.WindowsPresentation;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
    using Lantedor.Mapping.Interface.Layers;

    /// <summary>
    /// MapHost is a user control extension. The user control is based on MapControl.
    /// The MapControl is adding the following features
    ///    - Shapes
    ///    - Office Of Emergency Management Incidents
    /// </summary>
    // Ignore because we want to exclude this class from unit test coverage.
    [ExcludeFromCodeCoverage, Log(AttributeExclude = true)]
    public partial class MapHost : UserControl,
        IMapHost,
        IMapInstance,
        Lantedor.Workspace.IWorkspaceExtension,
        IDisposable,
        IMapOverlaySupport,
        IEventLauncherSynchronize,
        IMapObjectsReference
    {
        #region Constants

        /// <summary>
        /// Default wait before clustered items are recalculated after new items are added. The
        /// static constructor may replace it with the configured ClusterInvalidateDelay, so it is
        /// static readonly rather than const.
        /// </summary>
        private static readonly TimeSpan s_defaultInvalidateClusteredItemsDelay = TimeSpan.FromSeconds(15);

        #endregion Constants

        #region Fields

        private readonly ILogger m_logger;

        private bool m_disposed;

        #region IWorkspaceExtension

        private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace m_workspace;
        private IDatastoreProxy m_proxy;

        #endregion IWorkspaceExtension

        private BubbleManager m_bubbleManager;
        private int m_milliseconds;
        private DateTime m_lastDrag = DateTime.MinValue;
        /// <summary>
        /// Fixed 500 ms delay, separate from the cluster delay in m_invalidateClusteredItemsDelay.
        /// </summary>
        private readonly TimeSpan m_invalidateDelay = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Starts from the static default. DelayClusteringOnAdd switches it between that default
        /// and zero.
        /// </summary>
        private TimeSpan m_invalidateClusteredItemsDelay = s_defaultInvalidateClusteredItemsDelay;

        private IMapEngine m_mapEngine;
        private DispatcherTimer m_timer;

        private int m_rightClickCount;
        private int m_clickCount;
        private Point m_mouseDownRightClickPosition;
        private Point m_mouseDownLeftClickPosition;
        private Object m_mouseDownLeftClickOriginalSource;
        private MouseButton m_mouseDownLeftClickChangedButton;
        private NavigationMenu m_navigationMenu;
        private BubblePopup m_browserPopup;
        private readonly Stopwatch m_calculateItemTime = new Stopwatch();

        private bool m_mapObjectDetailsViewFeatureFlags;
        private bool m_isMapEngineLoadedLoadMapObjectsPending;

        /// <summary>
        /// Concurrent dictionaries are used here and for layers, views and map objects because they
        /// may be touched from threads other than the UI thread. The HashSet and List fields next
        /// to them are not thread-safe.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ITileState> m_currentlyMonitoring = new ConcurrentDictionary<Guid, ITileState>();

        /// <summary>
        /// Layers list for each map id.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IList<IMapLayer>> m_layers =
            new ConcurrentDictionary<Guid, IList<IMapLayer>>();

        /// <summary>
        /// Views list for each map object id.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IMapObjectView> m_views = new ConcurrentDictionary<Guid, IMapObjectView>();

        /// <summary>
        /// Keeps track of map item added to the map. The collection is cleared each time the map changes.
        /// </summary>
        private readonly HashSet<IFieldOfViewBlockingItem> m_blockingViews = new HashSet<IFieldOfViewBlockingItem>();

        private readonly List<IMapObjectView> m_currentlySelected = new List<IMapObjectView>();
        private readonly List<IMapObjectView> m_hiddenEventsItems = new List<IMapObjectView>();
        private readonly List<IMapObject> m_staticMapObjects = new List<IMapObject>();
        private readonly ConcurrentDictionary<Guid, IMapObject> m_mapObjects = new ConcurrentDictionary<Guid, IMapObject>();
        private readonly List<IMapObjectView> m_currentlyDisplayingNameNotifications = new List<IMapObjectView>();
        private List<EventUpdateData> m_lastUpdates = new List<EventUpdateData>();
        /// <summary>
        /// -1 is the value kept when no UI configuration is present. Configuration replaces it in
        /// the constructor.
        /// </summary>
        private readonly int m_maxEntitiesForEventMonitoringUnderClusters = -1;
        private readonly List<FilterMapObjectsDelegate> m_filterDelegates = new List<FilterMapObjectsDelegate>();

        #region Map

        private Guid m_mapId;
        private LatLngRectangle m_viewArea;
        private double m_scaleFactor;
        private double m_zoomLevel;
        private double m_maxZoomLevel;
        private bool m_isReady;

        private IMapMonitoring m_mapMonitoring;
        private IMapService m_mapService;
        private IMapObjectBuilderService m_mapObjectBuilderService;
        private MapItemsDisplayOptimizer m_mapItemsDisplayOptimizer;
        private CancellationTokenSource m_queryCancellationTokenSource;

        /// <summary>
        /// Cached collection of walls
        /// </summary>
        private List<IFieldOfViewBlockingItem> m_walls;

        private bool m_ignoreEvents;
        private int m_lastInvalidateTick;
        private DispatcherTimer m_invalidateTimer;

        /// <summary>
        /// Together with m_previousView and m_previousMapId, this holds a view to restore once the
        /// control is loaded.
        /// </summary>
        private bool m_applyPreviousViewOnLoaded = false;
        private MapViewXml m_previousView = null;
        private Guid m_previousMapId = Guid.Empty;

        /// <summary>
        /// Nullable so that "no pending view area" can be told apart from an empty rectangle.
        /// </summary>
        private LatLngRectangle? m_pendingViewArea = null;

        private bool m_lassoMode = false;
        private Point m_lassoInitialPosition = new Point();

        private bool m_isApplyingSelection = false;
        private bool m_isStandardLicense;
        private bool m_isMapEngineLoaded;
        private DispatcherTimer m_layerIsDislayedChangedTimer;
        private bool m_refreshCurrentMap;
        private readonly int m_clusterUntilZoomLevel;
        /// <summary>
        /// Field default, used again as the fallback when the configured ratio is not positive.
        /// </summary>
        private readonly double m_viewAreaZoomRatio = 0.2;
        private MapFloorControl m_floorControl;
        private bool m_isMapLocked;
        private bool m_isSendToTilesMode;
        private bool m_isInSmartClickMode;
        private bool m_sendToTilesButtonWasPressed;
        private bool m_areaZoomButtonWasPressed;

        #endregion Map

        #endregion Fields

        #region Dependency Properties

        private static readonly DependencyProperty AllowLayersModificationProperty = DependencyProperty.Register("AllowLayersModification", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        private static readonly DependencyProperty BlindSpotDetectionEnabledProperty = DependencyProperty.Register("BlindSpotDetectionEnabled", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        /// <summary>
        /// Read-only dependency properties are written only through their key, by the private
        /// setters below. Outside callers can read them but not set them.
        /// </summary>
        private static readonly DependencyPropertyKey DisplayedTileStatePropertyKey =
            DependencyProperty.RegisterReadOnly("DisplayedTileState", typeof(ITileState), typeof(MapHost), new PropertyMetadata(null, OnPropertyDisplayedTileStateChanged));
        #region IsLoading

        private static readonly DependencyPropertyKey IsLoadingPropertyKey =
            DependencyProperty.RegisterReadOnly("IsLoading", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnIsLoadingPropertyChanged));
        #endregion IsLoading

        #region Toolbar buttons

        public static readonly DependencyProperty IsZoomControlVisibleProperty =
            DependencyProperty.Register("IsZoomControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        public static readonly DependencyProperty IsPresetsControlVisibleProperty =
            DependencyProperty.Register("IsPresetsControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        public static readonly DependencyProperty IsNavigationControlVisibleProperty =
            DependencyProperty.Register("IsNavigationControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        public static readonly DependencyProperty IsSmartClickControlVisibleProperty =
            DependencyProperty.Register("IsSmartClickControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        public static readonly DependencyProperty IsSendToTilesControlVisibleProperty =
            DependencyProperty.Register("IsSendToTilesControlVisible", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        public static readonly DependencyProperty SendToTilesModeAvailableProperty =
            DependencyProperty.Register("SendToTilesModeAvailable", typeof(bool), typeof(MapHost), new PropertyMetadata(true));

        private static readonly DependencyPropertyKey LockDisplayPropertyKey =
            DependencyProperty.RegisterReadOnly("LockDisplay", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnLockDisplayPropertyChanged));

        private static readonly DependencyPropertyKey LockZoomPropertyKey =
            DependencyProperty.RegisterReadOnly("LockZoom", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnLockZoomPropertyChanged));

        #endregion Toolbar buttons

        public static readonly DependencyProperty MapIdProperty =
            DependencyProperty.Register("MapId", typeof(Guid), typeof(MapHost),
            new PropertyMetadata(Guid.Empty, OnPropertyMapIdChanged));

        public static readonly DependencyProperty MaxZoomFactorProperty =
            DependencyProperty.Register("MaxZoomFactor", typeof(double), typeof(MapHost), new PropertyMetadata(10d));

        public static readonly DependencyProperty MinZoomFactorProperty =
            DependencyProperty.Register("MinZoomFactor", typeof(double), typeof(MapHost));

        /// <summary>
        /// The default List&lt;Guid&gt; in the metadata is one instance shared by every MapHost
        /// that never sets SelectedItems, so mutating it in place would affect all of them. Assign
        /// a new list instead.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(List<Guid>), typeof(MapHost),
            new PropertyMetadata(new List<Guid>(), OnPropertySelectedItemsChanged));

        public static readonly DependencyProperty ViewAreaProperty =
            DependencyProperty.Register("ViewArea", typeof(LatLngRectangle), typeof(MapHost),
            new PropertyMetadata(new LatLngRectangle(), OnPropertyViewAreaChanged, OnPropertyViewAreaCoerceValue));

        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.Register("IsMonitoring", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnPropertyIsMonitoringChanged));

        public static readonly DependencyProperty IsCalculatingItemsProperty =
            DependencyProperty.Register("IsCalculatingItems", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        #region SmartClick Enabled

        public static readonly DependencyProperty SmartClickToggleEnabledProperty =
            DependencyProperty.Register("SmartClickToggleEnabled", typeof(bool), typeof(MapHost), new PropertyMetadata(false, OnPropertySmartClickEnabledChanged));

        public static readonly DependencyProperty SmartClickAvailableProperty =
            DependencyProperty.Register("SmartClickAvailable", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        #endregion SmartClick Enabled

        #region AllowMapSelection

        public static readonly DependencyProperty AllowMapSelectionProperty =
            DependencyProperty.Register("AllowMapSelection", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        #endregion AllowMapSelection

        #region IsDashboardMap

        public static readonly DependencyProperty IsDashboardMapProperty =
            DependencyProperty.Register("IsDashboardMap", typeof(bool), typeof(MapHost), new PropertyMetadata(false));

        #endregion IsDashboardMap

        /// <summary>
        /// Identifies the <see cref="VisibleViewArea"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibleViewAreaProperty =
            DependencyProperty.Register("VisibleViewArea", typeof(LatLngRectangle), typeof(MapHost), new PropertyMetadata(new LatLngRectangle()));

        #endregion Dependency Properties

        #region Constructor

        static MapHost()
        {
            // The configuration is read only when it is a UiApplicationConfigurationBase.
            // Otherwise incidents stay disabled and the cluster delay stays at 15 seconds.
            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase configuration)
            {
                IsPlatformIncidentsEnabled = configuration.Maps.EnableIncidents;
                // This assignment is legal only because a static readonly field may be set in the
                // static constructor. It runs once per process, so every MapHost created later
                // sees the configured value.
                s_defaultInvalidateClusteredItemsDelay = TimeSpan.FromSeconds(configuration.Maps.ClusterInvalidateDelay);
            }
        }

        /// <summary>
        /// The steps run in order: InitializeComponent creates m_geographicMapCanvas, which the
        /// floor control, the optimizer and every canvas-backed property below need. Moving any of
        /// those lines above it would hit a null field.
        /// </summary>
        public MapHost()
        {
            InitializeComponent();

            m_floorControl = new MapFloorControl();
            m_geographicMapCanvas.ExtraBottomMapOverlayControls.Add(m_floorControl);

            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            this.EnableClustering = true;
            this.RequestedMapCenter = Coordinate.Empty;

            MemoryProfiler.AddInstance(this);

            // The optimizer receives the live m_views dictionary rather than a copy, so views
            // added or removed later are seen by it without any re-registration.
            m_mapItemsDisplayOptimizer = new MapItemsDisplayOptimizer(m_geographicMapCanvas, this.m_views, this);

            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase configuration)
            {
                // The readonly fields can be assigned only here. Without a UI configuration,
                // m_maxEntitiesForEventMonitoringUnderClusters keeps -1 and
                // m_clusterUntilZoomLevel keeps 0.
                m_maxEntitiesForEventMonitoringUnderClusters = configuration.Maps.MaxEntitiesForEventMonitoringUnderClusters;
                m_clusterUntilZoomLevel = configuration.Maps.ClusterUntilZoomLevel;
                // A configured ratio of zero or below would be unusable, so it falls back to 0.2.
                // For example, -1 or 0 gives 0.2, while 0.35 is kept as is.
                m_viewAreaZoomRatio = configuration.Maps.ViewAreaZoomRatio <= 0 ? 0.2 : configuration.Maps.ViewAreaZoomRatio;
            }

            // The flag is read from the "GeneralSettings" section. When that section is absent,
            // details-view support stays false.
            var accessSelect2_1FeaturesSection = GlobalConfigurationManager.GetConfigurationSection<KrakenFeatureFlagsSection>("GeneralSettings");
            if (accessSelect2_1FeaturesSection != null)
            {
                m_mapObjectDetailsViewFeatureFlags = accessSelect2_1FeaturesSection.EnableMapObjectDetailsViewOnMap;
            }
        }
        #endregion Constructor

        #region Properties

        private bool RequestMonitoringUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether layers can be modified using MapObjectsDialog.
        /// </summary>
        public bool AllowLayersModification
        {
            get => (bool)GetValue(AllowLayersModificationProperty);

            set => SetValue(AllowLayersModificationProperty, value);
        }

        /// <summary>
        /// Gets value indicating whether blind spot detection is enable.
        /// </summary>
        public bool BlindSpotDetectionEnabled => (bool)GetValue(BlindSpotDetectionEnabledProperty);

        /// <summary>
        /// Gets or sets the map center using geographic coordinates.
        /// </summary>
        public Lantedor.Geometry.Coordinate Center
        {
            get => m_geographicMapCanvas.CenterPoint;
            set => m_geographicMapCanvas.CenterPoint = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether entities are synchronized with the Tiles.
        /// </summary>
        public bool SmartClickToggleEnabled
        {
            get => (bool)GetValue(SmartClickToggleEnabledProperty);

            set => SetValue(SmartClickToggleEnabledProperty, value);
        }

        /// <summary>
        /// Gets or sets the map initial view area.
        /// </summary>
        public LatLngRectangle? InitialViewArea { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current map is the dashboard map. I.e:
        /// the map specifically created for Map Host dashboard with all the maps as layers.
        /// Some sensitive features will be disable if this flag is set to true.
        /// </summary>
        public bool IsDashboardMap
        {
            get => (bool)GetValue(IsDashboardMapProperty);
            set => SetValue(IsDashboardMapProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [map engine ready].
        /// </summary>
        public bool IsMapEngineReady { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is send to tiles mode.
        /// </summary>
        /// <value><c>true</c> if this instance is send to tiles mode; otherwise, <c>false</c>.</value>
        public bool IsSendToTilesMode
        {
            get => m_isSendToTilesMode;
            set
            {
                // When the mode is unavailable the request is dropped silently and the current
                // mode is kept, even when asked to turn it off.
                if (!SendToTilesModeAvailable)
                {
                    return;
                }

                m_isSendToTilesMode = value;
                // Either mode keeps the cross cursor, so leaving one mode while the other is
                // active does not reset the cursor.
                this.Cursor = m_isSendToTilesMode || m_isInSmartClickMode ? Cursors.Cross : null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is send to smart click mode.
        /// </summary>
        /// <value><c>true</c> if this instance is send to smart click mode; otherwise, <c>false</c>.</value>
        public bool IsInSmartClickMode
        {
            // Without a standard license the getter always reports false, even if the field was
            // set earlier.
            get => m_isInSmartClickMode && m_isStandardLicense;
            set
            {
                //Smart Click is deactivated for Lite map (No Edge/Link to answer)
                if (!m_isStandardLicense || IsInSmartClickMode == value)
                {
                    return;
                }

                //Always allow animation
                foreach (var bubble in m_bubbleManager.TileBubbles)
                {
                    bubble.Value.TileBox.IsHitTestVisible = !value;
                }

                m_isInSmartClickMode = value;
                this.Cursor = value ? Cursors.Cross : null;

                // Never display Cross from this function,
                // Will be updated when there will be a mouse move (we want
                // the position of the cross to match the latest mouse location).
                if (!value)
                {
                    Cross.Visibility = System.Windows.Visibility.Hidden;
                    LassoRectangle.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there is a content available to be sent in smart click mode.
        /// </summary>
        public bool SmartClickAvailable
        {
            get => (bool)GetValue(SmartClickAvailableProperty);
            set => SetValue(SmartClickAvailableProperty, value);
        }

        /// <summary>
        /// Gets the displayed tile state.
        /// </summary>
        /// <value>The state of the displayed tile.</value>
        public ITileState DisplayedTileState
        {
            get => (ITileState)GetValue(DisplayedTileStatePropertyKey.DependencyProperty);
            private set => SetValue(DisplayedTileStatePropertyKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow map selection].
        /// </summary>
        /// <value><c>true</c> if [allow map selection]; otherwise, <c>false</c>.</value>
        public bool AllowMapSelection
        {
            get => (bool)GetValue(AllowMapSelectionProperty);
            set => SetValue(AllowMapSelectionProperty, value);
        }

        /// <summary>
        /// Enable/disable clustering
        /// </summary>
        public bool EnableClustering { get; set; }

        /// <summary>
        /// Specifies the entity context to be displayed on map.
        /// </summary>
        public RequestedEntityContext RequestedEntity { get; set; }

        /// <summary>
        /// Request to set the map center on the following geographic position.
        /// </summary>
        public Coordinate RequestedMapCenter { get; set; }

        /// <summary>
        /// On Map Host type, requested to navigate only 3D map from map items editor
        /// </summary>
        public bool RequestedNavigationFromMapItem { get; set; }

        /// <summary>
        /// Indicate if we are navigating with the Locate me (or from Tiles / MapObject <--> Map linkage)
        /// </summary>
        public bool IsLocateMeMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the map items are currently being calculated.
        /// </summary>
        public bool IsCalculatingItems
        {
            get => (bool)GetValue(IsCalculatingItemsProperty);
            private set => SetValue(IsCalculatingItemsProperty, value);
        }

        /// <summary>
        /// Gets a flag indicating if map is currently loading.
        /// </summary>
        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingPropertyKey.DependencyProperty);
            private set => SetValue(IsLoadingPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the zoom button will be displayed.
        /// </summary>
        public bool IsZoomControlVisible
        {
            get => (bool)GetValue(IsZoomControlVisibleProperty);
            set => SetValue(IsZoomControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the presets button will be displayed.
        /// </summary>
        public bool IsPresetsControlVisible
        {
            get => (bool)GetValue(IsPresetsControlVisibleProperty);
            set => SetValue(IsPresetsControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the navigation (compass) control will be displayed.
        /// </summary>
        public bool IsNavigationControlVisible
        {
            get => (bool)GetValue(IsNavigationControlVisibleProperty);
            set => SetValue(IsNavigationControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the smart click control will be displayed.
        /// </summary>
        public bool IsSmartClickControlVisible
        {
            get => (bool)GetValue(IsSmartClickControlVisibleProperty);
            set => SetValue(IsSmartClickControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the send to tiles control will be displayed.
        /// </summary>
        public bool IsSendToTilesControlVisible
        {
            get => (bool)GetValue(IsSendToTilesControlVisibleProperty);
            set => SetValue(IsSendToTilesControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the send to tiles mode is available.
        /// </summary>
        public bool SendToTilesModeAvailable
        {
            get => (bool)GetValue(SendToTilesModeAvailableProperty);
            set => SetValue(SendToTilesModeAvailableProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the map is locked and cannot be moved.
        /// </summary>
        public bool LockDisplay
        {
            get => (bool)GetValue(LockDisplayPropertyKey.DependencyProperty);
            private set => SetValue(LockDisplayPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the zoom is locked with some zoom level.
        /// </summary>
        public bool LockZoom
        {
            get => (bool)GetValue(LockZoomPropertyKey.DependencyProperty);
            private set => SetValue(LockZoomPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the monitoring is active or not.
        /// </summary>
        public bool IsMonitoring
        {
            get => (bool)GetValue(IsMonitoringProperty);
            set => SetValue(IsMonitoringProperty, value);
        }

        /// <summary>
        /// An exact-equality test with an Epsilon tolerance. Zoom values that differ by any
        /// representable amount count as not at maximum.
        /// </summary>
        private bool IsAtMaxZoomLevel => Math.Abs(m_zoomLevel - m_maxZoomLevel) < double.Epsilon;

        /// <summary>
        /// Gets the layer manager.
        /// </summary>
        public LayerManager LayerManager
        {
            get
            {
                // Returns null when the canvas does not exist yet, for example before
                // InitializeComponent has run.
                LayerManager layerManager = null;
                if (m_geographicMapCanvas != null)
                {
                    layerManager = m_geographicMapCanvas.LayersManager;
                }

                return layerManager;
            }
        }

        /// <summary>
        /// Gets or sets the map control.
        /// </summary>
        public Lantedor.Mapping.MapControl MapControl { get; private set; }

        /// <summary>
        /// Gets or sets the map control context.
        /// </summary>
        public IMapControlContext MapControlContext { get; set; }

        /// <summary>
        /// Gets or sets the map id.
        /// </summary>
        public Guid MapId
        {
            get => (Guid)GetValue(MapIdProperty);
            // SetCurrentValue changes the value without replacing a binding or style setter on
            // MapId. SetValue would discard the binding.
            set => this.SetCurrentValue(MapIdProperty, value);
        }

        /// <summary>
        /// Gets an instance of monitoring service
        /// </summary>
        public IMapMonitoring Monitoring => m_mapMonitoring;

        /// <summary>
        /// Gets mapEngine property. Will get the Maps Engine from the Maps Control. Implementation of Maps Engine interface.
        /// </summary>
        public IMapEngine MapEngine
        {
            get => m_mapEngine;
            // Handlers are detached from the old engine before the field is replaced and then
            // attached to the new one. This avoids leaking subscriptions or handling events twice
            // when the engine changes.
            private set
            {
                UnsubscribeMapEngine();
                this.m_mapEngine = value;
                SubscribeMapEngine();
            }
        }

        /// <summary>
        /// Gets the embedded <see cref="IMiniMap"/> instance.
        /// </summary>
        public IMiniMap MiniMap => m_geographicMapCanvas.MiniMap;

        /// <summary>
        /// Gets a value indicating whether the MiniMap support is enabled.
        /// </summary>
        public bool IsMiniMapEnabled => m_geographicMapCanvas.IsMiniMapEnabled;

        /// <summary>
        /// Maximum zoom factor.
        /// </summary>
        public double MaxZoomFactor
        {
            get => (double)GetValue(MaxZoomFactorProperty);
            set => SetValue(MaxZoomFactorProperty, value);
        }

        /// <summary>
        /// Minimum zoom factor.
        /// </summary>
        public double MinZoomFactor
        {
            get => (double)GetValue(MinZoomFactorProperty);
            set => SetValue(MinZoomFactorProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the clustered items should be recalculated with
        /// a delay after adding new items to the map.
        /// </summary>
        public bool DelayClusteringOnAdd
        {
            get
            {
                // Any positive delay means delayed clustering. Setting it to false stores
                // TimeSpan.Zero, and setting it to true restores the static default, not a custom
                // value.
                return this.m_invalidateClusteredItemsDelay > TimeSpan.Zero;
            }

            set
            {
                this.m_invalidateClusteredItemsDelay = value ? s_defaultInvalidateClusteredItemsDelay : TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Current scale factor (Pixel <-> Meter).
        /// </summary>
        public double ScaleFactor => GetScaleFactor(this.Center.Latitude);

        /// <summary>
        /// List of selected Guids (map object Ids).
        /// </summary>
        public List<Guid> SelectedItems
        {
            get => (List<Guid>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Flag indicating whether or not maps are synchronized (default false).
        /// </summary>
        public bool Synchronize => false;

        /// <summary>
        /// Area visible by the control.
        /// </summary>
        public LatLngRectangle ViewArea
        {
            get => (LatLngRectangle)GetValue(ViewAreaProperty);
            // Uses SetCurrentValue so that a binding on ViewArea survives programmatic moves.
            set => this.SetCurrentValue(ViewAreaProperty, value);
        }

        /// <summary>
        /// Gets the zoom level of the map.
        /// </summary>
        public double Zoom => m_zoomLevel;

        /// <summary>
        /// Gets or sets a value indicating if incidents are enabled.
        /// </summary>
        public static bool IsPlatformIncidentsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the map's per Feature entity selection control panel
        /// </summary>
        public ILayerSelection LayerSelection => this.m_geographicMapCanvas;

        /// <summary>
        /// Built lazily from the current map's wall info and then cached. m_walls must be reset to
        /// null when the map changes, or the old walls stay in use. A map without walls caches an
        /// empty list.
        /// </summary>
        private List<IFieldOfViewBlockingItem> Walls
        {
            get
            {
                if (m_walls == null)
                {
                    m_walls = new List<IFieldOfViewBlockingItem>();
                    var map = GetMap();
                    if (map?.WallInfo?.Walls != null)
                    {
                        // Each wall is a list of points, and each becomes one WallItem.
                        foreach (List<System.Windows.Point> wall in map.WallInfo.Walls)
                        {
                            m_walls.Add(new WallItem(wall));
                        }
                    }
                }

                return m_walls;
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if map host is currently querying the server for the map's objects.
        /// </summary>
        /// <remarks>
        /// There are 2 steps involved when loading a map : one query for the map and one for the map objects.
        /// and these 2 steps may be interleaving.
        /// </remarks>
        public bool IsQuerying { get; private set; }

        /// <summary>
        /// Gets or sets the visible area by the current configuration of 'Platform Maps Monitoring' An approximative area is computed calling GetBounds from GMap.NET.
        /// </summary>
        public LatLngRectangle VisibleViewArea
        {
            get => (LatLngRectangle)GetValue(VisibleViewAreaProperty);
            set => SetValue(VisibleViewAreaProperty, value);
        }

        #endregion Properties

        #region IMapHost Events

        public event CancelEventHandler BeginDrag;

        public event EventHandler EndDrag;

        public event EventHandler DisplayedTileStateChanged;

        public event EventHandler<bool> MapChanged;

        public event EventHandler SelectedMapChanged;

        /// <summary>
        /// Called when map engine is ready (Object login sucess and IsLoaded event from MapControl raised)
        /// </summary>
        public event EventHandler MapEngineReady;

        public event EventHandler MapLockChanged;

        public event EventHandler LayersLoaded;

        public event EventHandler<GuidsEventArgs> SelectionChanged;

        public event EventHandler ViewChanged;

        public event EventHandler<RefreshEntityFilterEventArgs> RefreshEntityFilter;

        /// <summary>
        /// Occur when map objects are loaded for map.
        /// </summary>
        public event EventHandler MapObjectsLoaded;

        public event NotifyCollectionChangedEventHandler MapObjectsChanged;

        public event EventHandler TileClosed;

        /// <summary>
        /// An event to signal the map monitoring that a tile was opened on another app.
        /// </summary>
        public event EventHandler<ITileContent> TileOpened;

        public event EventHandler MiniMapVisibilityChanged;

        #endregion IMapHost Events
    }
}
