/*
 * A report filter that lets the user pick map regions, keeps them in a LocationCriteria and draws
 * them on the monitor's map. Initialize hooks the data context, active page and mapping page
 * events. A monitor data context supplies the mapping engine, whose map host receives the drawn
 * polygons. Region dialog edits and IsInverted changes update the working criteria, RefreshValue
 * publishes a copy as Value, and RenderPolygons redraws. Drawn objects are removed when the page
 * goes inactive, the data context leaves a monitor or Reset runs.
 */
namespace Lantedor.Platform.Maps.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Epsilon.Common.Interfaces;
    using Lantedor.Epsilon.Common.Interfaces.Monitors;
    using Lantedor.Epsilon.Common.Interfaces.Pages;
    using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Mapping.Wkt;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Dialogs;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Common.Interfaces.MappingEngine;
    using Lantedor.Workspace.Monitors;
    using Lantedor.Workspace.Pages;
    using IMonitor = Lantedor.Epsilon.Common.Interfaces.Monitors.IMonitor;

    /// <summary>
    /// Interaction logic for LocationFilter.xaml.
    /// </summary>
    public partial class LocationFilter : FilterBase
    {
        #region Fields

        /// <summary>
        /// Its change callback copies the flag into m_criteria, republishes Value and redraws,
        /// unless m_isInitializing is set.
        /// </summary>
        public static readonly DependencyProperty IsInvertedProperty =
            DependencyProperty.Register(
                nameof(IsInverted),
                typeof(bool),
                typeof(LocationFilter),
                new PropertyMetadata(OnPropertyIsInvertedChanged));

        /// <summary>
        /// Starts false. It becomes true on the engine's MapLoaded event, or is copied from the
        /// engine when a new engine is adopted. RenderPolygons draws nothing while it is false.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty =
            DependencyProperty.Register(
                nameof(IsMapLoaded),
                typeof(bool),
                typeof(LocationFilter),
                new PropertyMetadata(false));

        /// <summary>
        /// Has no explicit default, so it starts at 0. It is set from the loaded criteria and after
        /// the region dialog closes with OK.
        /// </summary>
        public static readonly DependencyProperty RegionCountProperty =
            DependencyProperty.Register(
                nameof(RegionCount),
                typeof(int),
                typeof(LocationFilter));

        //
        // Private fields
        //

        private readonly List<IMapObject> m_mapObjects = new List<IMapObject>();

        /// <summary>
        /// Tracks the last visibility requested, so SwitchRegionVisibility can flip it.
        /// </summary>
        private bool m_areRegionsVisible = true;

        /// <summary>
        /// Working criteria. InitializeValue replaces it with the Value instance itself, while
        /// RefreshValue publishes copies of it.
        /// </summary>
        private LocationCriteria m_criteria = new LocationCriteria();

        /// <summary>
        /// Set only during InitializeValue, so setting IsInverted from a loaded value does not
        /// write back and refresh Value.
        /// </summary>
        private bool m_isInitializing;

        /// <summary>
        /// Highest-priority mapping engine of the current monitor context. It is null outside a
        /// monitor context.
        /// </summary>
        private IMappingEngine m_mapEngine;

        /// <summary>
        /// Host that receives the drawn map objects. It is cleared whenever the drawing is removed,
        /// and fetched again lazily.
        /// </summary>
        private IMapHost m_mapHost;

        /// <summary>
        /// Page that was active when Initialize ran. It is never updated afterwards.
        /// </summary>
        private IPage m_page;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether this filter will filter out results outside the selected regions.
        /// </summary>
        public bool IsInverted
        {
            get => (bool)GetValue(IsInvertedProperty);
            set => SetValue(IsInvertedProperty, value);
        }

        /// <summary> Holds the IsMapLoaded property.</summary>
        public bool IsMapLoaded
        {
            get => (bool)GetValue(IsMapLoadedProperty);
            set => SetValue(IsMapLoadedProperty, value);
        }

        /// <summary>
        /// Gets the map engine component hosted by this criteria.
        /// </summary>
        public ISharedComponent MapEngineComponent => m_mapEngine;

        /// <summary>
        /// Gets or sets the count of selected regions.
        /// </summary>
        public int RegionCount
        {
            get => (int)GetValue(RegionCountProperty);
            set => SetValue(RegionCountProperty, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocationFilter"/> class.
        /// </summary>
        public LocationFilter()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Dispose all listeners.
        /// </summary>
        /// <param name="disposing">True only if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Teardown order matters: the base runs first, then handlers are detached and
            // references dropped.
            base.Dispose(disposing);

            if(disposing)
            {
                DataContextChanged -= OnDataContextChanged;

                m_criteria = null;
                UnsubscribeFromReportPage();
                UnsubscribeMapEngineEvents();

                if (m_mapEngine != null)
                {
                    m_mapEngine = null;
                }

                if (Workspace?.ActiveMonitor != null)
                {
                    // Detaches from whatever monitor is active now. Initialize attached to the
                    // monitor that was active then.
                    Workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
                }
            }
        }

        /// <summary>
        /// Static DependencyProperty callback that routes the change to the owning instance.
        /// </summary>
        private static void OnPropertyIsInvertedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as LocationFilter)?.OnIsInvertedChanged();
        }

        /// <summary>
        /// Called when [active page changed].
        /// </summary>
        private void OnActivePageChanged(object sender, ActivePageChangedEventArgs e)
        {
            // While the captured page is active, the host is fetched if missing and the regions
            // are redrawn. Otherwise the drawn objects are removed and the host dropped, so the
            // next activation fetches it again.
            if (m_mapEngine != null)
            {
                if (m_page != null && m_page.IsActive)
                {
                    if (m_mapHost == null)
                    {
                        m_mapHost = GetMapHost(m_mapEngine);
                    }

                    RenderPolygons();
                }
                else
                {
                    m_mapHost?.Remove(m_mapObjects);
                    m_mapHost = null;
                }
            }
        }

        /// <summary>
        /// Called when [canvas mode changed].
        /// </summary>
        private void OnCanvasModeChanged(object sender, EventArgs e)
        {
            // Only fetches a missing host. Drawing waits for another trigger.
            if (Workspace.ActiveMonitor.ActivePage is IMappingPage)
            {
                if (m_mapHost == null)
                {
                    m_mapHost = (GetMapHost(m_mapEngine));
                }
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Leaving a monitor context removes the drawn objects and forgets the engine and host
            // before a new context is examined.
            if (e.OldValue is IMonitorContext)
            {
                UnsubscribeMapEngineEvents();
                m_mapHost?.Remove(m_mapObjects);
                m_mapObjects.Clear();
                m_mapHost = null;
                m_mapEngine = null;
            }

            if (DataContext != null)
            {
                var mon = DataContext as IMonitorContext;

                if (mon != null)
                {
                    var mapEng = GetMappingEngine(mon.Monitor);

                    // Rewiring happens only when the resolved engine differs from the current one.
                    // In that case handlers move to the new engine and the stored Value is
                    // reloaded.
                    if (mapEng != m_mapEngine)
                    {
                        UnsubscribeMapEngineEvents();
                        m_mapEngine = mapEng;
                        m_mapHost = GetMapHost(m_mapEngine);
                        SubscribeMapEngineEvents();

                        if (m_mapEngine != null && m_mapEngine.IsCreated)
                        {
                            // For an engine that already exists, IsMapLoaded is synced here
                            // because its MapLoaded event may already have fired.
                            IsMapLoaded = m_mapEngine.IsMapLoaded;
                            SetRegionVisibility(isVisible: true);
                        }

                        InitializeValue();
                    }

                    // Redraws even when the engine is unchanged, as long as its map is loaded.
                    if (mapEng != null && mapEng.IsMapLoaded)
                    {
                        RenderPolygons();
                    }
                }
                else
                {
                    // A non-null data context that is not a monitor context drops the engine.
                    UnsubscribeMapEngineEvents();
                    m_mapEngine = null;
                }
            }
        }

        /// <summary>
        /// Called when [edit location clicked].
        /// </summary>
        private void OnEditLocationClicked(object sender, RoutedEventArgs e)
        {
            // The dialog is disposed when the block ends. It is seeded with the serialized regions
            // of the working criteria.
            using (var dlg = new SelectRegionsDlg())
            {
                dlg.Owner = Workspace.ActiveMonitor.Window;
                dlg.Initialize(Workspace);
                dlg.SetPolygons(m_criteria.SerializedRegions);

                if (dlg.ShowDialog() == true)
                {
                    var regions = dlg.Polygons;
                    // The criteria must hold the new regions before RefreshValue copies it into
                    // Value and RenderPolygons reads it.
                    m_criteria.Regions = regions;
                    RegionCount = regions.Count;
                    RefreshValue();
                    RenderPolygons();
                }
            }
        }

        /// <summary>
        /// Called when [property IsInverted changed].
        /// </summary>
        private void OnIsInvertedChanged()
        {
            // Skips write-back while InitializeValue is loading IsInverted from an existing value.
            if (m_isInitializing)
            {
                return;
            }

            m_criteria.IsInverted = IsInverted;
            RefreshValue();
            RenderPolygons();
        }

        /// <summary>
        /// Only attach after the map has loaded.
        /// </summary>
        private void OnMapEngineMapLoaded(object sender, EventArgs e)
        {
            // Marks the map loaded before RenderPolygons, whose guard requires it.
            IsMapLoaded = true;

            if (m_mapHost == null)
            {
                m_mapHost = (GetMapHost(m_mapEngine));
            }

            RenderPolygons();
        }

        /// <summary>Performs the necessary initialization that needs to be done after the workspace is set.</summary>
        /// <param name="workspace">The associated workspace (can be null).</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            // With a null workspace no events are hooked, so the filter never receives an engine.
            if (workspace == null)
            {
                return;
            }

            DataContextChanged += OnDataContextChanged;
            m_page = workspace.ActiveMonitor.ActivePage;
            workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;

            // Subscribe to the editing properties of the MappingPage.
            SubscribeToReportPage();
        }

        /// <summary>
        /// If IsInverted was true, clearing it fires its change callback, which may redraw. The
        /// lines below then remove whatever is drawn. The regions held in m_criteria are left as
        /// they are.
        /// </summary>
        public override void Reset()
        {
            IsInverted = false;
            RegionCount = 0;
            m_mapHost?.Remove(m_mapObjects);
            m_mapHost = null;
            m_mapObjects.Clear();
        }

        /// <summary>
        /// Sets the region visibility.
        /// </summary>
        /// <param name="isVisible">True if the region should be visible.</param>
        public void SetRegionVisibility(bool isVisible)
        {
            // Requires a non-null m_mapEngine, since it is dereferenced without a check.
            m_areRegionsVisible = isVisible;

            if (m_areRegionsVisible)
            {
                m_mapEngine.ShowRegions();
            }
            else
            {
                m_mapEngine.HideRegions();
            }
        }

        /// <summary>
        /// Switches the region visibility.
        /// </summary>
        public void SwitchRegionVisibility()
        {
            // Same precondition as SetRegionVisibility: a non-null engine.
            m_areRegionsVisible = !m_areRegionsVisible;

            if (m_areRegionsVisible)
            {
                m_mapEngine.ShowRegions();
            }
            else
            {
                m_mapEngine.HideRegions();
            }
        }

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected override void InitializeValue()
        {
            // A Value that is not a LocationCriteria leaves the previous criteria in place.
            // Validation and the summary then still run against that previous criteria.
            var value = Value as LocationCriteria;

            if (value != null)
            {
                try
                {
                    m_isInitializing = true;
                    m_criteria = value;
                    IsInverted = m_criteria.IsInverted;
                    RegionCount = m_criteria.Regions.Count;
                }
                finally
                {
                    m_isInitializing = false;
                }
            }

            ValidateState();
            UpdateSummary();
        }

        /// <summary>
        /// Refresh the filter value.
        /// </summary>
        protected override void RefreshValue()
        {
            // IsApplied comes from the base class. When it is set, Value gets a fresh
            // LocationCriteria copied from m_criteria. When it is not, Value becomes null and
            // counts as valid.
            if (IsApplied)
            {
                Value = new LocationCriteria(m_criteria);
                ValidateState();
            }
            else
            {
                Value = null;
                IsStateValid = true;
            }

            UpdateSummary();
        }

        /// <summary>
        /// Update the Summary String.
        /// </summary>
        protected override void UpdateSummary() => Summary = IsApplied ? m_criteria.GetSummaryString() : null;

        /// <summary>
        /// Validates the fields state depending one their value (the IsInverted is always valid and the regions count must not be 0).
        /// </summary>
        protected sealed override void ValidateState()
        {
            base.ValidateState();
            // Validity depends only on the serialized regions string. A null or empty string is
            // invalid, whatever IsInverted holds.
            IsStateValid = !string.IsNullOrEmpty(m_criteria.SerializedRegions);
        }

        //
        // Private methods
        //

        /// <summary>
        /// Gets the map host.
        /// </summary>
        /// <param name="engine">The engine.</param>
        private static IMapHost GetMapHost(IMappingEngine engine)
        {
            // Returns null for a null engine.
            if (engine == null)
            {
                return null;
            }

            if (engine.MapHost != null)
            {
                return engine.MapHost;
            }
            else
            {
                // When the engine doesn't expose MapHost, read its private field through reflection.
                FieldInfo field = engine.GetType().GetField("m_mapHost", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
                if (field != null)
                {
                    return field.GetValue(engine) as IMapHost;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the mapping engine.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        private static IMappingEngine GetMappingEngine(IMonitor monitor)
        {
            // Every component in the MappingEngine slot is cast. The list is sorted ascending by
            // Priority and the last entry is taken, so priorities 1, 5 and 3 give the engine with
            // 5. An empty list gives null. The sort is not stable, so among equal top priorities
            // which engine is returned is not fixed.
            var components = monitor.SharedComponents[SharedComponents.MappingEngine];
            var mapEngine = new List<IMappingEngine>();

            foreach (var component in components)
            {
                mapEngine.Add(component as IMappingEngine);
            }

            mapEngine.Sort((first, second) => first.Priority.CompareTo(second.Priority));

            return mapEngine.LastOrDefault();
        }

        /// <summary>
        /// Renders the polygons.
        /// </summary>
        private void RenderPolygons()
        {
            // Draws only when an engine, a host and a loaded map are all present. The previous
            // objects are removed first, so redraws do not stack.
            if (m_mapEngine != null && m_mapHost != null && IsMapLoaded)
            {
                m_mapHost?.Remove(m_mapObjects);
                m_mapObjects.Clear();

                // Only each region's exterior ring becomes a map polygon, so interior rings are
                // not drawn. A missing X or Y becomes 0.
                foreach (var region in m_criteria.Regions)
                {
                    var polygon = new MOPolygon
                    {
                        Altitude = 0,
                        Background = System.Windows.Media.Colors.Green,
                        Opacity = 0.3,
                        BorderColor = System.Windows.Media.Colors.Black,
                        BorderThickness = new Thickness(1),
                        IsPolyline = false,
                        IsStateVisible = false,
                        Points = (region.ExteriorRing as LineString).Points.Select(pt => new System.Windows.Point(pt.X.GetValueOrDefault(), pt.Y.GetValueOrDefault())).ToList()
                    };

                    // Inverted filters draw red instead of green, at the same 0.3 opacity.
                    if (IsInverted)
                    {
                        polygon.Background = System.Windows.Media.Colors.Red;
                    }

                    m_mapObjects.Add(polygon);
                }

                m_mapHost.Add(m_mapObjects);
            }

            // The zoom out and back in runs whenever a host exists, even when the guard above drew
            // nothing.
            m_mapHost?.ZoomOut();
            m_mapHost?.ZoomIn();
        }

        /// <summary>
        /// Subscribe to Map Engine Events.
        /// </summary>
        private void SubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                // Handlers are added only here, after UnsubscribeMapEngineEvents on the previous
                // engine, so one engine does not get the handler twice.
                m_mapEngine.MapLoaded += OnMapEngineMapLoaded;
            }
        }
        /// <summary>
        /// Subscribes to the active page.
        /// </summary>
        private void SubscribeToReportPage()
        {
            // Reads the active page at call time. Initialize calls this right after capturing
            // m_page, so both refer to the same page.
            var page = Workspace.ActiveMonitor.ActivePage as IMappingPage;

            if (page != null)
            {
                page.CanvasModeChanged += OnCanvasModeChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the active page.
        /// </summary>
        private void UnsubscribeFromReportPage()
        {
            // Uses the page captured in Initialize, the one SubscribeToReportPage attached to.
            var page = m_page as IMappingPage;

            if (page != null)
            {
                // Detaches from the page captured in Initialize, the one SubscribeToReportPage
                // attached to.
                page.CanvasModeChanged -= OnCanvasModeChanged;
            }
        }

        /// <summary>
        /// Unsubscribe to Map Engine Events.
        /// </summary>
        private void UnsubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                // No-op when no engine is held.
                m_mapEngine.MapLoaded -= OnMapEngineMapLoaded;
            }
        }

        #endregion
    }
}
