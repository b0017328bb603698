/*
 * Builds a diagnostics panel for a map host and can export a fuller plain-text report of the same
 * map. Initialize must run first: it stores the workspace, datastore proxy and host, fills the
 * observable header/value list, and sets the TotalItems text. The export button handler reuses
 * those stored fields to ask for a file path, gathers map settings, layers, per-type view counts
 * and map objects, and writes them in one go. Each map view in the report is dumped by reflection
 * through Walk, which recurses into its public properties and fields. A bool-to-font-weight
 * converter sits alongside for use in bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Windows.Controls;
using Microsoft.Win32;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Reflection;
using Lantedor.Synergis.Windows.Data.Converters;
using System.IO;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// A control containing multiple labels describing the diagnostics of the given map.
    /// </summary>
    public partial class MapDiagnosticCtl : UserControl
    {
        /// <summary>
        /// Defaults to a localized resource string, so the bound text shows that placeholder until
        /// something assigns the property.
        /// </summary>
        public static readonly DependencyProperty ServerUriProperty = DependencyProperty.Register("ServerUri",
            typeof(string), typeof(MapDiagnosticCtl), new PropertyMetadata(TLanguage.GetString(2993) /*<SERVERNAME>*/));

        /// <summary>
        /// "0/0" is only the default shown before Initialize runs; Initialize later writes the form
        /// "views / total", with spaces around the slash.
        /// </summary>
        public static readonly DependencyProperty TotalItemsProperty = DependencyProperty.Register("TotalItems",
            typeof(string), typeof(MapDiagnosticCtl), new PropertyMetadata("0/0"));

        /// <summary>
        /// Cleared and refilled by each Initialize call, and exposed through Diagnostics; being
        /// observable lets a bound list follow those changes.
        /// </summary>
        private readonly ObservableCollection<DiagItem> m_diagnostics = new ObservableCollection<DiagItem>();

        /// <summary>
        /// Holds the concrete host because the diagnostics need GetMap, ViewArea, LayerManager and
        /// GetViews from it.
        /// </summary>
        private MapHost m_mapHost;

        private IWorkspace m_workspace;

        /// <summary>
        /// Taken from the workspace in Initialize; the export uses it to look up provider names and
        /// linked entities, so exporting before Initialize fails there.
        /// </summary>
        IDatastoreProxy m_proxy;



        /// <summary>
        /// Default constructor
        /// </summary>
        public MapDiagnosticCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the items that contain all of the diagnostics
        /// </summary>
        public IList<DiagItem> Diagnostics
        {
            get
            {
                return m_diagnostics;
            }
        }

        /// <summary>
        /// Gets the total of all the map items (MapObjectViews) and underlying map objects (that don't have map object views yet) combined.
        /// </summary>
        public string TotalItems
        {
            get
            {
                return (string)GetValue(TotalItemsProperty);
            }
            private set
            {
                SetValue(TotalItemsProperty, value);
            }
        }

        /// <summary>
        /// Initialization method
        /// </summary>
        public void Initialize(IWorkspace workspace, IMapHost mapHost)
        {
            // The workspace is dereferenced right away for its proxy and services, so it must not
            // be null.
            m_workspace = workspace;
            m_proxy = workspace.Proxy;
            // A direct cast: a host of another implementing type throws InvalidCastException,
            // while null passes through and skips all the diagnostics below.
            m_mapHost = (MapHost)mapHost;
            // The `as` lookup means a missing resource or one of another type just leaves time
            // conversion uninitialized instead of throwing.
            UtcToLocalTimeConverter converter = Resources["UtcToLocalTimeConverter"] as UtcToLocalTimeConverter;
            if (converter != null)
                converter.Initialize(m_workspace.Services.Get<ITimeZoneService>());

            // With no host, the list is not cleared and TotalItems keeps its previous value.
            if (m_mapHost != null)
            {
                m_diagnostics.Clear();

                // Starts at the map's own object count, or 0 when the host has no map, before
                // views that are not MapItem are added at the end.
                int totalObjects = 0;
                var map = m_mapHost.GetMap();

                if (map != null)
                {
                    totalObjects = map.MapObjects.Count;
                    // The "D" format gives the hyphenated 36-character Guid form.
                    m_diagnostics.Add(new DiagItem(TLanguage.GetString(587)
                        , (map).EntityGuid.ToString("D")));

                    var georef = map.GeoReference;
                    if (georef != null && georef.IsValid)
                        m_diagnostics.Add(new DiagItem(TLanguage.GetString(12802)/*Georeference*/
                            , georef.ToString()));

                    // Only non-geolocalized maps carry a fixed pixel-per-metre factor, printed
                    // with eight decimals, e.g. 0.5 becomes "0.50000000 px/m".
                    if (map.GeoLocalized == false)
                        m_diagnostics.Add(new DiagItem(TLanguage.GetString(12803)/*Scale Factor*/
                            , string.Format("{0} px/m", map.ScaleFactor.ToString("F8"))));
                }

                m_diagnostics.Add(new DiagItem(TLanguage.GetString(12804)/* View Area */
                    , m_mapHost.ViewArea.ToString()));

                // The host factor depends on latitude, so it is taken at the current view centre;
                // a NaN result leaves the row out.
                var scaleFactor = m_mapHost.GetScaleFactor(m_mapHost.Center.Latitude);
                if (!double.IsNaN(scaleFactor))
                    m_diagnostics.Add(new DiagItem(TLanguage.GetString(12803)/*Scale Factor*/
                        , string.Format("{0} px/meters", scaleFactor)));
                // Zoom is printed unrounded here, unlike the export, which truncates it.
                if (map != null)
                    m_diagnostics.Add(new DiagItem(TLanguage.GetString(4124)/*Zoom Level*/
                        , string.Format("{0} / {1}", m_mapHost.Zoom, map.MaxZoom)));

                // All the current map item views
                var countPerEntity = new Dictionary<EntityType, int>();
                var currentMapItems = mapHost.GetViews();
                foreach (var mapItem in currentMapItems.OfType<EntityMapItem>())
                {
                    // Each view is counted under its first supported entity type only, so this
                    // requires every EntityMapItem to list at least one type.
                    var entityType = mapItem.SupportedEntityTypes[0];

                    if (!countPerEntity.ContainsKey(entityType))
                        countPerEntity.Add(entityType, 0);

                    ++countPerEntity[entityType];
                }

                // Types with no entity definition are dropped from the list but still counted in
                // the totals below.
                foreach (var item in countPerEntity)
                {
                    var def = GlobalTypes.GetEntityDefinition(item.Key);
                    if (def != null)
                    {
                        var language = TLanguage.GetString(def.PluralNameLowerCaseResourceID);
                        // Resource 1358 is used as a format string whose {0} receives the
                        // lower-case plural type name.
                        m_diagnostics.Add(new DiagItem(string.Format(TLanguage.GetString(1358), language), item.Value.ToString()));
                    }
                }

                // Example: 10 map objects and 12 views of which 8 are MapItem give totalObjects 10
                // + 4 = 14, shown as "12 / 14".
                var mapItems = currentMapItems.Count(x => x is MapItem);
                totalObjects += (currentMapItems.Count - mapItems);
                TotalItems = string.Format("{0} / {1}", currentMapItems.Count, totalObjects);
            }
        }

        private void OnExportMapDataButtonClick(object sender, RoutedEventArgs e)
        {
            // Falls back to an empty name when there is no host or map, so the default file name
            // becomes " Data".
            var mapName = (m_mapHost != null && m_mapHost.GetMap() != null ? m_mapHost.GetMap().Name : null) ?? "";
            var path = GetFilePath(mapName);

            // A cancelled dialog yields null and nothing is written.
            if (string.IsNullOrEmpty(path))
                return;

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Map information");
            sb.AppendLine("------------------------------------------");

            if (m_mapHost != null)
            {
                int totalObjects = 0;
                var map = m_mapHost.GetMap();

                if (map != null)
                {
                    // These AppendLine calls take a format string followed by its arguments.
                    sb.AppendLine("Map ID: {0}", map.EntityGuid.ToString("D"));
                    sb.AppendLine("Map Name: {0}", map.Name);
                    sb.AppendLine("Is Synchronizing: {0}", map.IsSynchronizing);
                    var georef = map.GeoReference;
                    if (georef != null && georef.IsValid)
                        sb.AppendLine("Georeference: {0}", georef.ToString());
                    if (map.GeoLocalized == false)
                        sb.AppendLine("Map geolocalization: {0}", string.Format("{0} px/m", map.ScaleFactor.ToString("F8")));
                    // The provider lookup runs only when a provider Guid is set.
                    if (map.ProviderId != Guid.Empty)
                        sb.AppendLine("Provider: {0}", MappingHelper.Instance.GetProviderName(m_proxy, map.ProviderId));
                    sb.AppendLine("Is map image: {0}", map.IsMapImage);
                    sb.AppendLine("Crop: {0}", map.Crop);
                    sb.AppendLine("DPI: {0}", map.DPI);
                    sb.AppendLine("Default view: Center: {0}, ScaleFactor: {1}, ViewArea: {2}", map.DefaultView.Center,
                        map.DefaultView.ScaleFactor, map.DefaultView.ViewArea);

                    sb.AppendLine("View area: {0}", m_mapHost.ViewArea.ToString());

                    var scaleFactor = m_mapHost.GetScaleFactor(m_mapHost.Center.Latitude);
                    if (!double.IsNaN(scaleFactor))
                        sb.AppendLine("Scale factor: {0}", string.Format("{0} px/meters", scaleFactor));
                    // Casting to int drops the fraction, so a zoom of 12.7 against a maximum of 20
                    // prints "12 / 20".
                    sb.AppendLine("Zoom level: {0}", string.Format("{0} / {1}", (int)m_mapHost.Zoom, map.MaxZoom));

                    sb.AppendLine();
                    sb.AppendLine("Hide empty layers: {0}", map.HideEmptyLayers);
                    sb.AppendLine("Layers:");
                    // Every layer the host's layer manager holds is listed, hidden ones included,
                    // with its visibility fields.
                    foreach (var layer in m_mapHost.LayerManager.Layers)
                    {
                        sb.AppendLine("Id: {0}, DisplayName: {1}, IsDisplayable: {2}, IsPrintable: {3}, " +
                            "Priority: {4}, Title: {5}, Visibility: {6}, VisibilityMode: {7}", layer.Id, layer.DisplayName, layer.IsDisplayable,
                            layer.IsPrintable, layer.Priority, layer.Title, layer.Visibility, layer.VisibilityMode);
                    }

                    totalObjects = map.MapObjects.Count;
                    sb.AppendLine();
                    sb.AppendLine("Total number of object: {0}", totalObjects);

                    sb.AppendLine("Items count:");
                    // All the current map item views
                    var countPerEntity = new Dictionary<EntityType, int>();
                    var currentMapItems = m_mapHost.GetViews();
                    foreach (var mapItem in currentMapItems.OfType<EntityMapItem>())
                    {
                        // Same counting rule as Initialize: one count per view under its first
                        // supported type.
                        var entityType = mapItem.SupportedEntityTypes[0];

                        if (!countPerEntity.ContainsKey(entityType))
                            countPerEntity.Add(entityType, 0);

                        ++countPerEntity[entityType];
                    }

                    foreach (var item in countPerEntity)
                    {
                        var def = GlobalTypes.GetEntityDefinition(item.Key);
                        if (def != null)
                        {
                            var language = TLanguage.GetString(def.PluralNameLowerCaseResourceID);
                            sb.AppendLine(string.Format(TLanguage.GetString(1358), language) + ": " + item.Value.ToString());
                        }
                    }
                    // Unlike TotalItems, this pairs the raw view count with the map's object
                    // count, without adding non-MapItem views.
                    sb.AppendLine("Number of MapObjectView / MapObject: {0}/{1}", currentMapItems.Count, map.MapObjects.Count);
                    sb.AppendLine("Number of Cluster: {0}", currentMapItems.Count(r => r is Cluster));

                    sb.AppendLine();
                    sb.AppendLine("Current map object views:");
                    foreach (var mapItemCurrent in currentMapItems)
                    {
                        sb.AppendLine("------------- {0} -------------", mapItemCurrent.GetType());
                        sb.AppendLine("Is UIElement: {0}", mapItemCurrent is UIElement);
                        // Each view is dumped by reflection, so the output size grows with the
                        // depth of its public object graph.
                        sb.AppendLine(Walk(mapItemCurrent));
                    }

                    sb.AppendLine();
                    sb.AppendLine("Objects:");
                    foreach (var item in map.MapObjects)
                    {
                        string name = string.Empty;
                        bool isFed = false;
                        // Unlinked objects report an empty name and false; for linked ones the
                        // entity returned by the proxy is used directly.
                        if (item.Link.HasValue)
                        {
                            var f = m_proxy.EntityManager.GetEntity<IBOEntity>(item.Link.Value);
                            name = f.Name;
                            isFed = f.IsFederated;
                        }

                        sb.AppendLine("Guid: {0}, Long: {1}, Lat: {2}, IsClusterable: {3}, Map: {4}, LinkedEntity: {5}, " +
                            "IsLinkedEntityFederated: {6}",
                            item.Guid, item.Longitude, item.Latitude, item.IsClusterable, item.Map, name, isFed);
                        sb.AppendLine("Data: {0}", item.Data);
                    }
                }
            }

            sb.AppendLine("------------------------------------------");

            // Writes the whole report at once, replacing any existing file at that path.
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is cancelled or closed, since
        /// ShowDialog then gives false or null.
        /// </summary>
        private string GetFilePath(string mapName)
        {
            // Configure save file dialog box
            var dlg = new SaveFileDialog();
            // A map named "Site" gets the default "Site Data", to which the dialog adds ".txt".
            dlg.FileName = mapName + " Data"; // Default file name
            dlg.DefaultExt = ".txt"; // Default file extension
            dlg.Filter = "Text documents (.txt)|*.txt"; // Filter files by extension

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                return dlg.FileName;
            }

            return null;
        }

        /// <summary>
        /// Prints the public properties and fields of the given object.
        /// </summary>
        private string Walk(object o)
        {
            // Properties and fields are rendered separately, both starting at indent 0, so fields
            // follow after all properties.
            var sb = new StringBuilder();
            var type = o.GetType();

            sb.AppendLine(PrintProperties(o, 0));
            sb.AppendLine(PrintFields(o, 0));

            return sb.ToString();
        }

        /// <summary>
        /// Prints all public properties recursively
        /// </summary>
        private string PrintProperties(object obj, int indent)
        {
            // Null values print nothing, which also ends the recursion on empty branches.
            if (obj == null)
                return "";

            var sb = new StringBuilder();
            var indentString = new string(' ', indent);
            var type = obj.GetType();

            // GetProperties with no flags returns public instance and static properties.
            foreach (var propInfo in type.GetProperties())
            {
                object propVal;
                try
                {
                    // A getter that throws, or an indexer read without index arguments, is caught
                    // and reported as a null value.
                    propVal = propInfo.GetValue(obj, null);
                }
                catch
                {
                    propVal = null;
                }

                var elems = propVal as System.Collections.IList;
                // Arrays and other IList values print each element's properties indented three
                // more spaces, without a line naming the property itself.
                if (elems != null)
                {
                    // List
                    foreach (var item in elems)
                    {
                        sb.AppendLine(PrintProperties(item, indent + 3));
                    }
                }
                else if (propInfo.PropertyType.Assembly == type.Assembly)
                {
                    // Complex type
                    sb.AppendLine("{0}{1}:", indentString, propInfo.Name);

                    sb.AppendLine(PrintProperties(propVal, indent + 2));
                }
                else
                {
                    // Other
                    sb.AppendLine("{0}{1}: {2}", indentString, propInfo.Name, propVal);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Prints all the fields
        /// </summary>
        private string PrintFields(object obj, int indent)
        {
            if (obj == null)
                return "";

            var sb = new StringBuilder();
            var indentString = new string(' ', indent);
            var type = obj.GetType();

            // GetFields with no flags returns public instance and static fields.
            foreach (var fieldInfo in type.GetFields())
            {
                // Unlike PrintProperties, field reads are not guarded, so an exception here
                // propagates out of the export.
                var elems = fieldInfo.GetValue(obj) as System.Collections.IList;

                if (elems != null)
                {
                    // List
                    foreach (var item in elems)
                    {
                        sb.AppendLine(PrintFields(item, indent + 3));
                    }
                }
                else if (fieldInfo.FieldType.Assembly == type.Assembly)
                {
                    // Complex type
                    sb.AppendLine("{0}{1}:", indentString, fieldInfo.Name);
                    // The field is read again here rather than reusing the earlier read.
                    sb.AppendLine(PrintFields(fieldInfo.GetValue(obj), indent + 2));
                }
                else
                {
                    // Other
                    var val = fieldInfo.GetValue(obj);
                    sb.AppendLine("{0}{1}: {2}", indentString, fieldInfo.Name, val);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// A header and value pair describing one diagnostic.
        /// </summary>
        public sealed class DiagItem
        {
            /// <summary>
            /// Header and value are fixed at construction since both setters are private.
            /// </summary>
            public DiagItem(string header, string value)
            {
                Header = header;
                Value = value;
            }

            public string Header { get; private set; }

            public string Value { get; private set; }

            public override string ToString()
            {
                // Example: header "Zoom Level" and value "3 / 20" give "Zoom Level: 3 / 20".
                return string.Format("{0}: {1}", Header, Value);
            }
        }
    }

    /// <summary>
    /// Turns a bool into a font weight for bindings.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(FontWeight))]
    internal sealed class FontWeighConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed true gives Bold; false, null and non-bool values all give Normal.
            if (value is bool && ((bool)value))
                return FontWeights.Bold;

            return FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way; any binding that writes back throws.
            throw new NotSupportedException();
        }
    }
}
