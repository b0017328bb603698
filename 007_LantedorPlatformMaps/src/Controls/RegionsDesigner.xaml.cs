/*
 * Hosts a map on which the user draws, imports, exports and edits polygon regions. Polygons live
 * in an ordered list and in a dictionary keyed by UniqueId, and the two are kept in step.
 * Initialize picks and loads a geolocalized map and styles the overlay's surface editor. When the
 * map reports it has loaded, the view is fitted to the polygons and DrawPolygons pushes them onto
 * the map. Map region events then write edits back into both collections, and tool changes switch
 * the map's edit mode. The nested Polygon is a coordinate list that drops duplicate coordinates
 * and converts to and from WKT, KML and a pipe-delimited string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Diagnostics;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Wkt;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Synergis.Common.Interfaces.MappingEngine;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Map designer control.
    /// </summary>
    public partial class RegionsDesigner : Designer
    {
        #region Fields

        /// <summary>
        /// KmlImportCommand
        /// </summary>
        public static RoutedUICommand ImportKmlCommand = new RoutedUICommand("ImportKmlCommand", "ImportKmlCommand", typeof(RegionsDesigner));

        /// <summary>
        /// KmlExportCommand
        /// </summary>
        public static RoutedUICommand ExportKmlCommand = new RoutedUICommand("ExportKmlCommand", "ExportKmlCommand", typeof(RegionsDesigner));

        /// <summary>
        /// IsMapEngineLoadedProperty
        /// </summary>
        public static readonly DependencyProperty IsMapEngineLoadedProperty = DependencyProperty.Register("IsMapEngineLoaded", typeof(bool), typeof(RegionsDesigner), new PropertyMetadata(false));

        /// <summary>
        /// MapSurfaceEditorProperty
        /// </summary>
        public static readonly DependencyProperty MapSurfaceEditorProperty = DependencyProperty.Register("MapSurfaceEditor", typeof(MapSurfaceEditor), typeof(RegionsDesigner), new PropertyMetadata(null));

        /// <summary>
        /// SelectedPolygonProperty
        /// </summary>
        public static readonly DependencyProperty SelectedPolygonProperty = DependencyProperty.Register("SelectedPolygon", typeof(IPolygon), typeof(RegionsDesigner));

        /// <summary>
        /// Set from the loaded map's default view in Initialize; SetViewArea falls back to it when
        /// there are too few coordinates to fit. It stays null if no map was loaded.
        /// </summary>
        private Nullable<LatLngRectangle> m_defaultViewArea;
        /// <summary>
        /// Lookup by UniqueId over the same Polygon objects held in m_polygons. SetPolygons, KML
        /// import and OnMapRegionAdded check it to reject duplicate ids, and DrawPolygons rebuilds
        /// it from the list.
        /// </summary>
        private readonly Dictionary<Guid, Polygon> m_dicPolygons = new Dictionary<Guid, Polygon>();
        /// <summary>
        /// Ordered store read by GetPolygons, KML export, SetViewArea and DrawPolygons. Its ids
        /// must be unique, because DrawPolygons adds each one to the dictionary with Add, which
        /// throws on a duplicate.
        /// </summary>
        private readonly List<Polygon> m_polygons = new List<Polygon>();
        /// <summary>
        /// True only while DrawPolygons is rebuilding map regions, so that OnMapRegionRemoved
        /// ignores any removal events raised during the rebuild.
        /// </summary>
        private bool m_isModifying;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether editing is enabled,
        /// reflects the state of the map's edit mode.
        /// </summary>
        public bool IsEditing
        {
            // Reads as false while there is no map control, and assigning the property then has no
            // effect.
            get { return Map?.IsInEditMode ?? false; }
            set { if (Map != null) Map.IsInEditMode = value; }
        }

        /// <summary>
        /// Gets or sets whether the Map Engine is loaded
        /// </summary>
        public bool IsMapEngineLoaded
        {
            get
            {
                return (bool)this.GetValue(IsMapEngineLoadedProperty);
            }
            set
            {
                this.SetValue(IsMapEngineLoadedProperty, value);
            }
        }

        /// <summary>
        /// Gets the actual MapControl
        /// </summary>
        public MapControl Map
        {
            // Null until the XAML canvas exists and exposes its map control.
            get { return m_geographicMapCanvas?.MapControl; }
        }

        /// <summary>
        /// Gets or sets the map surface editor
        /// </summary>
        public MapSurfaceEditor MapSurfaceEditor
        {
            get
            {
                return (MapSurfaceEditor)this.GetValue(MapSurfaceEditorProperty);
            }
            set
            {
                this.SetValue(MapSurfaceEditorProperty, value);
            }
        }

        public IPolygon SelectedPolygon
        {
            get { return (IPolygon)GetValue(SelectedPolygonProperty); }
            set { SetValue(SelectedPolygonProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionsDesigner"/> class.
        /// </summary>
        public RegionsDesigner()
        {
            InitializeComponent();
            // Subscription is attempted once, right after InitializeComponent; if Map is still
            // null at that point, this call attaches no handlers.
            SubscribeMapEvents();
        }

        #region Public Methods

        /// <summary>
        /// Converts each stored polygon to WKT in list order and skips any null result.
        /// </summary>
        public IList<Mapping.Wkt.Polygon> GetPolygons()
        {
            List<Mapping.Wkt.Polygon> polygons = new List<Mapping.Wkt.Polygon>();

            foreach (var polygon in m_polygons)
            {
                var wellKnownText = polygon.ToWkt();
                if (wellKnownText != null)
                {
                    polygons.Add(wellKnownText);
                }
            }
            return polygons;
        }

        /// <summary>
        /// Appends to the existing polygons without clearing them and without drawing anything. The
        /// map shows the new polygons the next time DrawPolygons runs, on map load or data refresh.
        /// The WKT constructor gives each polygon a fresh Guid, so every incoming polygon gets a
        /// new id.
        /// </summary>
        public void SetPolygons(IEnumerable<Mapping.Wkt.Polygon> polygons)
        {
            if (polygons != null)
            {
                foreach (var wellKnownText in polygons)
                {
                    var p = new Polygon(wellKnownText);
                    if (!m_dicPolygons.ContainsKey(p.UniqueId))
                    {
                        m_dicPolygons.Add(p.UniqueId, p);
                        m_polygons.Add(p);
                    }
                }
            }
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Initialization method
        /// </summary>
        protected override void Initialize()
        {
            // The canvas receives the workspace before any map is loaded into it.
            m_geographicMapCanvas?.Initialize(Workspace);

            var proxy = Workspace.Proxy;
            if (proxy != null)
            {
                IBOMap map = null;
                // The user's default map id may name a support-maps entity. In that case its Map
                // id is used; otherwise the id is looked up directly as a map. A map that is not
                // geolocalized is discarded, so only geographic maps reach the canvas.
                IBOUser currentUser = proxy.EntityManager.CurrentUser;
                if (currentUser != null)
                {
                    IBOSupportMaps supportMaps = proxy.EntityManager.GetEntity<IBOSupportMaps>(currentUser.DefaultMapId);
                    map = proxy.EntityManager.GetEntity<IBOMap>(supportMaps != null ? supportMaps.Map : currentUser.DefaultMapId);
                    if (map != null && !map.GeoLocalized)
                    {
                        map = null;
                    }
                }

                if (map == null)
                {
                    // Falls back to the system default map. An empty Guid means there is none, and
                    // nothing is loaded.
                    Guid defaultSystemMapId = MapsHelper.GetDefaultSystemMap(proxy);
                    if (defaultSystemMapId != Guid.Empty)
                    {
                        map = proxy.EntityManager.GetEntity<IBOMap>(defaultSystemMapId);
                    }
                }

                if (map != null)
                {
                    if (m_geographicMapCanvas != null)
                    {
                        m_geographicMapCanvas.Load(map, null);
                        // The polygon drawing tool becomes the map's active tool as soon as a map
                        // is loaded.
                        m_geographicMapCanvas.MapControl.MapToolId = MapToolIds.MapPolygonTool;

                        if (m_geographicMapCanvas.MapEngine is IEsriEngine esriEngine)
                        {
                            // An IEsriEngine also loads its own default map, but only when the
                            // chosen map is the role's default map.
                            Guid defaultMapId = MapsHelper.GetDefaultRoleMapId(proxy);

                            if (map.EntityGuid == defaultMapId)
                                esriEngine.LoadDefaultMap();
                        }
                    }

                    // Remembered so SetViewArea can return to this area when there are no polygons
                    // to fit.
                    m_defaultViewArea = map.DefaultView.ViewArea;
                }
            }

            if (Map != null)
            {
                // The editor is looked up in the overlay's visual tree and then styled: editable,
                // 70% opaque, green fill and blue 3-pixel stroke.
                MapSurfaceEditor = Map.Overlay.FindFirstVisualChildOfType<MapSurfaceEditor>();
                if (MapSurfaceEditor != null)
                {
                    MapSurfaceEditor.IsEditable = true;
                    MapSurfaceEditor.ItemOpacity = 0.7;
                    MapSurfaceEditor.FillColor = System.Windows.Media.Colors.Green;
                    MapSurfaceEditor.StrokeColor = System.Windows.Media.Colors.Blue;
                    MapSurfaceEditor.StrokeThickness = 3;
                }

                if (m_deleteToolbarItem != null)
                {
                    // The delete toolbar item is given the editor found above, which may be null
                    // if the search found none.
                    m_deleteToolbarItem.Initialize(MapSurfaceEditor);
                }
            }
            // Selecting the selection tool triggers OnSelectedToolChanged, which takes the map out
            // of edit mode.
            ResetToSelectionTool();
        }
        private void DrawPolygons()
        {
            // Edit mode is turned off and m_isModifying is set before the map is touched. Removal
            // events raised while regions are cleared are therefore ignored and do not delete
            // entries from m_polygons. The finally block resets the flag even if AddRegion throws.
            IsEditing = false;
            try
            {
                m_isModifying = true;
                if (Map != null)
                {
                    Map.RemoveIncompleteRegion();
                    Map.ClearSelectedRegions();
                    // The dictionary is rebuilt from the list, so after a redraw it holds exactly
                    // the polygons in m_polygons.
                    m_dicPolygons.Clear();

                    foreach (var polygon in m_polygons)
                    {
                        m_dicPolygons.Add(polygon.UniqueId, polygon);
                        Map.AddRegion(polygon.UniqueId, polygon);
                    }
                }
            }
            finally
            {
                m_isModifying = false;
            }
        }
        private IPolygon GetSelectedPolygon(Guid selectedPolygonId)
        {
            // Linear search by id; returns null when no stored polygon has that id.
            return m_polygons.FirstOrDefault(polygon => polygon.UniqueId == selectedPolygonId);
        }

        private void ModifyPolygon(Guid polygonId, IPolygon polygon)
        {
            // Requires an existing entry for polygonId and otherwise throws with a localized
            // message. The old entry is removed from the list, and a copy of the incoming region,
            // carrying the stored name and capacity, goes to the end. For example, the list [A, B,
            // C] becomes [A, C, B'] after B is modified. The incoming polygon object itself is
            // given those name and capacity values before it is copied.
            List<Polygon> polygons = m_polygons.ToList();

            Polygon currentPolygon;
            m_dicPolygons.TryGetValue(polygonId, out currentPolygon);
            if (currentPolygon == null)
            {
                throw new InvalidOperationException(TLanguage.GetString(9948));
            }

            List<Polygon> selectedPolygons = polygons.Where(p => p.UniqueId != polygonId).ToList();
            m_polygons.Clear();
            foreach (Polygon p in selectedPolygons)
            {
                m_polygons.Add(p);
            }

            polygon.Name = currentPolygon.Name;
            polygon.Capacity = currentPolygon.Capacity;
            var modifiedPolygon = new Polygon(polygon);
            m_polygons.Add(modifiedPolygon);
            m_dicPolygons[polygonId] = modifiedPolygon;
        }
        private void ResetToSelectionTool()
        {
            // Reverting to the selection tool leaves edit mode through OnSelectedToolChanged.
            SelectedTool = m_selectDesignerTool;
        }

        private void SubscribeMapEvents()
        {
            // Each handler attached here is detached in UnSubscribeMapEvents, which Dispose calls.
            if (Map != null)
            {
                Map.MapLoaded += OnMapLoaded;
                Map.RegionAdded += OnMapRegionAdded;
                Map.RegionModified += OnMapRegionModified;
                Map.RegionRemoved += OnMapRegionRemoved;
                Map.RegionSelectionsCleared += OnMapRegionSelectionsCleared;
                Map.RegionSelectionChanged += OnMapRegionSelectionChanged;
            }
        }
        private void UnSubscribeMapEvents()
        {
            if (Map != null)
            {
                Map.MapLoaded -= OnMapLoaded;
                Map.RegionAdded -= OnMapRegionAdded;
                Map.RegionModified -= OnMapRegionModified;
                Map.RegionRemoved -= OnMapRegionRemoved;
                Map.RegionSelectionsCleared -= OnMapRegionSelectionsCleared;
                Map.RegionSelectionChanged -= OnMapRegionSelectionChanged;
            }
        }

        private void SetViewArea(IEnumerable<IPolygon> polygons)
        {
            if (Map == null)
            {
                return;
            }
            // Flattens the coordinates of all polygons into one list. More than two points are
            // fitted with a bounding rectangle; for example, a single triangle gives three points
            // and is fitted. With zero to two points, the stored default view is used if there is
            // one; otherwise the view is left unchanged.
            var coordinates = new List<Coordinate>();
            foreach (IPolygon polygon in polygons)
            {
                coordinates.AddRange(polygon.Select(c => new Coordinate(c.Latitude, c.Longitude)));
            }

            if (coordinates.Count > 2)
            {
                Map.ViewArea = new LatLngRectangle(coordinates);
            }
            else
            {
                if (m_defaultViewArea.HasValue)
                {
                    Map.ViewArea = m_defaultViewArea.Value;
                }
            }
        }

        #endregion Protected Methods

        #region EventHandler
        /// <summary>
        /// Called when the data has been refreshed
        /// </summary>
        /// <param name="sender">The object that fires the event.</param>
        /// <param name="e">The data associated with the event.</param>
        public void OnDataRefreshed(object sender, EventArgs e)
        {
            // Before the map has loaded, nothing is drawn here; OnMapLoaded draws the polygons
            // once loading completes.
            if (IsMapEngineLoaded)
                DrawPolygons();
        }

        public void OnStateSaved(object sender, EventArgs e)
        {
            // Returns to the selection tool after the state is saved, which also leaves edit mode.
            SelectedTool = m_selectDesignerTool;
        }

        protected override void OnSelectedToolChanged()
        {
            base.OnSelectedToolChanged();
            // The selection tool clears the editor's selections and leaves edit mode; every other
            // tool turns edit mode on. This reads MapSurfaceEditor without a null check.
            if (SelectedTool.Equals(m_selectDesignerTool))
            {
                MapSurfaceEditor.ClearSelections(false);
                IsEditing = false;
            }
            else
            {
                IsEditing = true;
            }
        }

        #endregion Event Handler

        #region CommandHandler

        private void OnCommandImportKmlExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing happens without a map or when the import yields no polygons.
            if (Map == null)
            {
                return;
            }

            var polygons = KmlHelper.ExecuteKmlImport();
            if (!polygons.Any())
            {
                return;
            }

            var collection = new List<IPolygon>();
            foreach (var polygon in polygons)
            {
                // Each KML polygon gets a fresh Guid from its constructor. It is added to both
                // collections and directly to the map rather than through DrawPolygons. Only the
                // newly imported polygons are used to fit the view.
                var poly = new Polygon(polygon);
                if (!m_dicPolygons.ContainsKey(poly.UniqueId))
                {
                    m_dicPolygons.Add(poly.UniqueId, poly);
                    m_polygons.Add(poly);
                    collection.Add(poly);

                    Map.AddRegion(poly.UniqueId, poly);
                }
            }

            SetViewArea(collection);
        }

        private void OnCommandExportKmlExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Every stored polygon is written to KML, and any exception from conversion or
                // export is shown in a message box instead of being passed on.
                KmlHelper.ExecuteKmlExport(KmlConverter.ExportToKml(m_polygons.Cast<IPolygon>()));
            }
            catch (Exception ex)
            {
                EmoMessageBox.ShowException(ex);
            }
        }

        private void OnMapLoaded(object sender, EventArgs e)
        {
            // The flag is set first so that later data refreshes redraw. Drawing is queued on the
            // dispatcher at Loaded priority rather than run inside this event, while the view is
            // fitted right away.
            IsMapEngineLoaded = true;
            SetViewArea(m_polygons);
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(DrawPolygons));
        }
        private void OnMapRegionAdded(object sender, RegionEventArgs e)
        {
            // A region added by the map must have an id not already stored; otherwise a localized
            // InvalidOperationException is thrown. After adding a region, the designer returns to
            // the selection tool, so each drawing tool activation produces one region.
            if (m_dicPolygons.ContainsKey(e.Id))
            {
                throw new InvalidOperationException(TLanguage.GetString(10063));
            }

            var polygon = new Polygon(e.Region);
            m_polygons.Add(polygon);
            m_dicPolygons.Add(polygon.UniqueId, polygon);
            ResetToSelectionTool();
        }
        private void OnMapRegionModified(object sender, RegionEventArgs e)
        {
            // Delegates to ModifyPolygon, which throws if the id is unknown.
            ModifyPolygon(e.Id, e.Region);
        }
        private void OnMapRegionRemoved(object sender, RegionEventArgs e)
        {
            // Ignores removals raised while DrawPolygons rebuilds the map. Otherwise it switches
            // to the selection tool, rebuilds the list without the removed id and drops the
            // matching dictionary entry.
            if (m_isModifying)
            {
                return;
            }
            SelectedTool = m_selectDesignerTool;
            var polygons = m_polygons.Where(p => !p.UniqueId.Equals(e.Id)).ToList();
            m_polygons.Clear();
            foreach (var polygon in polygons)
            {
                m_polygons.Add(polygon);
            }

            if (m_dicPolygons.ContainsKey(e.Id))
                m_dicPolygons.Remove(e.Id);
        }
        private void OnMapRegionSelectionChanged(object sender, ElementSelectedEventArgs e)
        {
            // SelectedPolygon becomes the stored polygon with the selected id, or null when none
            // matches.
            IPolygon selectedPolygon = GetSelectedPolygon(e.SelectedElementUniqueId);
            if (selectedPolygon != null)
            {
                SelectedPolygon = selectedPolygon;
            }
            else
            {
                SelectedPolygon = null;
            }
        }

        private void OnMapRegionSelectionsCleared(object sender, EventArgs e)
        {
            // Clearing region selections on the map returns the designer to the selection tool.
            SelectedTool = m_selectDesignerTool;
        }
        #endregion CommandHandler

        #region IDisposable Implementation
        public override void Dispose(bool disposing)
        {
            // Only an explicit dispose detaches the map handlers and disposes the canvas; the
            // finalizer path skips both and only reaches the base call.
            if (disposing)
            {
                UnSubscribeMapEvents();
                m_geographicMapCanvas?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RegionsDesigner"/> class.
        /// </summary>
        ~RegionsDesigner()
        {
            // Runs the non-disposing path, then removes this instance from MemoryProfiler.
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }
        #endregion

        /// <summary>
        /// An ordered coordinate collection that implements IPolygon. Its overridden insert and set
        /// methods silently drop coordinates that are already present. UniqueId identifies the
        /// polygon for the designer and the map, while Equals compares coordinates only.
        /// </summary>
        internal sealed class Polygon : System.Collections.ObjectModel.Collection<XmlCoordinate>, IPolygon
        {
            private string m_name;
            private Guid m_uniqueId;

            /// <summary>
            /// Gets or sets the capacity of the polygon.
            /// </summary>
            public int Capacity { get; set; }

            /// <summary>
            /// The audit key is the UniqueId in string form.
            /// </summary>
            string IAuditableListItem.Key => UniqueId.ToString();

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            public string Name
            {
                get
                {
                    return m_name;
                }
                set
                {
                    // OnModified is called only when the value actually changes; the UniqueId
                    // setter follows the same rule.
                    if (m_name != value)
                    {
                        m_name = value;
                        OnModified();
                    }
                }
            }

            /// <summary>
            /// Gets or sets the owner.
            /// </summary>
            public IPolygonCollection Owner { get; set; }

            /// <summary>
            /// Gets or sets the unique identifier.
            /// </summary>
            public Guid UniqueId
            {
                get
                {
                    return m_uniqueId;
                }
                set
                {
                    if (m_uniqueId != value)
                    {
                        m_uniqueId = value;
                        OnModified();
                    }
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Polygon" /> class.
            /// </summary>
            public Polygon()
            {
                // The WKT and KML constructors chain here, so each polygon built from those
                // formats gets a new random id.
                this.UniqueId = Guid.NewGuid();
            }

            /// <summary>
            /// Polygon
            /// </summary>
            /// <param name="source">The source polygon.</param>
            public Polygon(IPolygon source)
            {
                // Copies id, name and capacity from the source. Coordinates are added one at a
                // time through InsertItem, so any repeated coordinate in the source is dropped.
                UniqueId = source.UniqueId;
                Name = source.Name;
                Capacity = source.Capacity;

                foreach (XmlCoordinate c in source)
                {
                    Add(c);
                }
            }

            /// <summary>
            /// Polygon
            /// </summary>
            /// <param name="source">The source well-known-text polygon.</param>
            public Polygon(Mapping.Wkt.Polygon source) : this()
            {
                // Reads only the exterior ring; interior rings are not kept. A missing X or Y
                // becomes 0. A repeated point, such as the closing point WKT rings repeat, is
                // dropped whenever Contains reports it as present.
                foreach (var point in source.ExteriorRing.Points)
                {
                    Add(new XmlCoordinate(point.X.GetValueOrDefault(), point.Y.GetValueOrDefault()));
                }
            }

            /// <summary>
            /// Polygon
            /// </summary>
            /// <param name="source">The source KML polygon.</param>
            public Polygon(SharpKml.Dom.Polygon source) : this()
            {
                // Reads only the outer boundary ring, passing each point's longitude first and
                // latitude second to XmlCoordinate.
                foreach (var point in source.OuterBoundary.LinearRing.Coordinates)
                {
                    Add(new XmlCoordinate(point.Longitude, point.Latitude));
                }
            }

            internal void OnModified()
            {
            }

            public IPolygon Clone()
            {
                // The clone keeps the same UniqueId, name and capacity and holds the same
                // coordinates in the same order.
                var clone = new Polygon
                {
                    Name = Name,
                    UniqueId = UniqueId,
                    Capacity = Capacity,
                };

                foreach (var p in this)
                {
                    clone.Add(p);
                }
                return clone;
            }


            public override bool Equals(object obj)
            {
                // Compares coordinates only, ignoring name, id, capacity and order. For example,
                // [(1,2),(3,4)] equals [(3,4),(1,2)]. The count check together with the
                // duplicate-free contents means the two polygons hold the same set of coordinates.
                var other = obj as Polygon;
                if (other == null)
                    return false;

                if (this.Count != other.Count)
                    return false;

                //checking to verify that lat/longs match
                foreach (XmlCoordinate c in this)
                {
                    if (!other.Contains(c))
                        return false;
                }

                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Internal coordinates.
            /// </summary>
            /// <returns>The serialized coordinates.</returns>
            public string InternalCoordinates()
            {
                // Each serialized coordinate is followed by a comma, including the last one; a
                // polygon with no coordinates gives an empty string.
                StringBuilder sb = new StringBuilder();
                foreach (XmlCoordinate c in this)
                {
                    sb.AppendFormat(@"{0},", c.Serialize());
                }

                return sb.ToString();
            }
            /// <summary>
            /// Serializes this instance.
            /// </summary>
            /// <returns>String builder.</returns>
            public object Serialize()
            {
                // An empty polygon serializes to an empty string. Otherwise the result is
                // "id|name|capacity|" followed by each serialized coordinate and a pipe. The name
                // is base64 of its UTF-16 bytes, or empty when null. For example, a null name,
                // capacity 5 and two coordinates give "{id}||5|c1|c2|".
                StringBuilder builder = new StringBuilder();
                if (Count > 0)
                {
                    string name = string.Empty;
                    if (Name != null)
                    {
                        name = Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(Name));
                    }
                    builder.AppendFormat(@"{0}|{1}|{2}|", UniqueId, name, Capacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    foreach (XmlCoordinate coord in this)
                    {
                        builder.AppendFormat(@"{0}|", coord.Serialize());
                    }
                }

                return builder.ToString();
            }

            public override string ToString()
            {
                // Gives the name followed by the capacity in parentheses, such as "Lot (20)"; a
                // null name leaves only " (20)".
                return Name + " (" + Capacity.ToString() + ")";
            }

            public Mapping.Wkt.Polygon ToWkt()
            {
                var points = new List<Mapping.Wkt.Point>();

                foreach (XmlCoordinate c in this)
                {
                    // Longitude becomes the WKT x value and latitude the y value, in the polygon's
                    // coordinate order.
                    points.Add(new Mapping.Wkt.Point(c.Longitude, c.Latitude));
                }

                return new Mapping.Wkt.Polygon(points);
            }


            protected override void ClearItems()
            {
                // Notifies only when there was something to clear.
                if (Count > 0)
                {
                    base.ClearItems();
                    OnModified();
                }
            }

            protected override void InsertItem(int index, XmlCoordinate item)
            {
                // Collection.Add goes through this override, so every Add and Insert skips a
                // coordinate already in the polygon.
                if (!Contains(item))
                {
                    base.InsertItem(index, item);
                    OnModified();
                }
            }

            protected override void RemoveItem(int index)
            {
                // Skips removal when the index is at or past the end.
                if (Count > index)
                {
                    base.RemoveItem(index);
                    OnModified();
                }
            }

            protected override void SetItem(int index, XmlCoordinate item)
            {
                // Skips the replacement when the new coordinate is already anywhere in the
                // polygon, including the slot being replaced.
                if (!Contains(item))
                {
                    base.SetItem(index, item);
                    OnModified();
                }
            }

            /// <summary>
            /// Gets the bottom left corner point of the zone.
            /// </summary>
            /// <returns>The bottom left corner point of the zone.</returns>
            public XmlCoordinate GetBottomLeftCoordinate()
            {
                // No points gives a default coordinate, and one point gives that point. Otherwise
                // the result is the last point met that was at or below both running minimums at
                // once. For example, (0,5) then (5,0) returns (0,5), because the X value of (5,0)
                // is not at or below 0.
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                Double minStaticX = Double.MaxValue;
                Double minStaticY = Double.MaxValue;

                foreach (XmlCoordinate point in this)
                {
                    if (point.X <= minStaticY && point.Y <= minStaticX)
                    {
                        minStaticY = point.X;
                        minStaticX = point.Y;
                    }
                }

                return new XmlCoordinate(minStaticY, minStaticX);
            }

            /// <summary>
            /// Gets the bottom right corner point of the zone.
            /// </summary>
            /// <returns>The bottom right corner point of the zone.</returns>
            public XmlCoordinate GetBottomRightCoordinate()
            {
                // Same pattern as the bottom-left method, but keeping a point whose X is at or
                // above the running maximum and whose Y is at or below the running minimum. For
                // example, (0,5) then (5,0) gives (0,5) first and then (5,0).
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                Double minStaticX = Double.MaxValue;
                Double maxStaticY = Double.MinValue;

                foreach (XmlCoordinate point in this)
                {
                    if (point.X >= maxStaticY && point.Y <= minStaticX)
                    {
                        maxStaticY = point.X;
                        minStaticX = point.Y;
                    }
                }

                return new XmlCoordinate(maxStaticY, minStaticX);
            }

            /// <summary>
            /// Gets the center point of the zone.
            /// </summary>
            /// <returns>The center point of the zone.</returns>
            public XmlCoordinate GetCenter()
            {
                // Arithmetic mean of the vertices, not an area centroid. For example, (0,0),
                // (2,0), (2,2) and (0,2) give (1,1).
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                Double sumX = 0;
                Double sumY = 0;

                foreach (XmlCoordinate point in this)
                {
                    sumX += point.X;
                    sumY += point.Y;
                }

                return new XmlCoordinate(sumX / Count, sumY / Count);
            }

            /// <summary>
            /// Gets the top left corner point of the zone.
            /// </summary>
            /// <returns>The top left corner point of the zone.</returns>
            public XmlCoordinate GetTopLeftCoordinate()
            {
                // Keeps the last point met whose X is at or below the running minimum and whose Y
                // is at or above the running maximum. The empty and single-point cases match the
                // other corner methods.
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                Double maxStaticY = Double.MinValue;
                Double minStaticX = Double.MaxValue;

                foreach (XmlCoordinate point in this)
                {
                    if (point.X <= minStaticX && point.Y >= maxStaticY)
                    {
                        minStaticX = point.X;
                        maxStaticY = point.Y;
                    }
                }

                return new XmlCoordinate(minStaticX, maxStaticY);
            }

            /// <summary>
            /// Gets the top right corner point of the zone.
            /// </summary>
            /// <returns>The top right corner point of the zone.</returns>
            public XmlCoordinate GetTopRightCoordinate()
            {
                // Keeps the last point met that is at or above both running maximums at once. For
                // example, (1,1) then (3,2) gives (3,2), while (3,0) after (1,1) would fail the Y
                // test and leave (1,1).
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                Double maxStaticX = Double.MinValue;
                Double maxStaticY = Double.MinValue;

                foreach (XmlCoordinate point in this)
                {
                    if (point.X >= maxStaticX && point.Y >= maxStaticY)
                    {
                        maxStaticX = point.X;
                        maxStaticY = point.Y;
                    }
                }

                return new XmlCoordinate(maxStaticX, maxStaticY);
            }
        }
    }
}
