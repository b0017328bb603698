/*
 * Groups nearby map objects into MOCluster objects with a grid-accelerated, DBSCAN-style density
 * search measured in screen pixels. The public Clusterize first checks that the view is wide
 * enough, runs one pass over the given objects, then repeatedly re-runs the search on the
 * resulting clusters alone, merging them, until a pass no longer reduces the count. Each pass
 * reads the view area, control size and pixel positions through the dispatcher, splits the view
 * into a grid of cells whose side equals the neighbour radius, links each item to neighbours found
 * in its own and the surrounding cells, and then grows clusters from items with enough neighbours.
 * Settings come from static state loaded once from the application configuration and from the
 * ClusteringHandlerConfiguration section that picks the box count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Logic.Cluster
{
    /// <summary>
    /// All members are static, so the settings are shared by every caller; those with public
    /// setters (MinObjectCount, ClusterViewDistanceGeoLimit, EnableHighAccuracyClustering) affect
    /// every later call.
    /// </summary>
    public static class ClusteringHandler
    {
        #region Constants

        /// <summary>
        /// Neighbour radius in pixels used only when merging clusters; it also sets the cell side
        /// of that pass, so a view 1000 pixels wide gets ceil(1000 / 40) = 25 columns.
        /// </summary>
        private const int ClusterMergeEpsilon = 40;

        /// <summary>
        /// Density used when merging clusters: a cluster merges once it has at least one neighbour.
        /// The static constructor also treats a configured density below this value as invalid and
        /// uses 3 instead.
        /// </summary>
        private const int ClusterMergeDensity = 2;
        /// <summary>
        /// Upper bound applied to the configured Density in the first pass; a configured 5000 is
        /// used as 1000.
        /// </summary>
        public const int MaxDensity = 1000;

        #endregion

        #region Base class

        /// <summary>
        /// Per-item DBSCAN state. Unknown means not yet visited; CorePoint marks any item claimed
        /// by a cluster, including items reached as neighbours without enough neighbours of their
        /// own; Outlier means too few neighbours when visited, though a later expansion can still
        /// claim it.
        /// </summary>
        private enum Status : sbyte
        {
            Unknown,
            CorePoint,
            Outlier
        }

        /// <summary>
        /// Settings that decide how many grid cells span the view; the geo ranges are matched
        /// against a view-width ratio and the image ranges against a zoom ratio in
        /// ConfigureBoxCount.
        /// </summary>
        [Lantedor.Configuration.ConfigurationClass(DefaultName = "clusteringHandler")]
        public class ClusteringHandlerConfiguration
        {
            /// <summary>
            /// Cap applied after the box count is doubled for wide controls.
            /// </summary>
            [ConfigurationProperty(Name = "maxBoxCount", DefaultValue = 160)]
            public int MaxBoxCount { get; set; }
            /// <summary>
            /// Control width in pixels from which the box count is doubled.
            /// </summary>
            [ConfigurationProperty(Name = "increaseBoxCountResolution", DefaultValue = 3840)]
            public int IncreaseBoxCountResolution { get; set; }

            /// <summary>
            /// Ranges of the geo ratio computed in ConfigureBoxCount, each paired with a box count;
            /// the first range containing the ratio wins.
            /// </summary>
            [ConfigurationCollection(IsEmbedded = true), ConfigurationCollectionItem(Name = "geoBoxCountRanges")]
            public List<BoxCountRange> GeoBoxCountRanges
            {
                get;
                set;
            }
            /// <summary>
            /// Ranges of maximum zoom divided by current zoom for maps that are not geolocalized,
            /// each paired with a box count; the first match wins, so list order matters if ranges
            /// overlap.
            /// </summary>
            [ConfigurationCollection(IsEmbedded = true), ConfigurationCollectionItem(Name = "imageBoxCountRanges")]
            public List<BoxCountRange> ImageBoxCountRanges
            {
                get;
                set;
            }

            /// <summary>
            /// Set once by the static constructor below and read through
            /// ClusteringHandler.Settings.
            /// </summary>
            public static ClusteringHandlerConfiguration Default { get; private set; }


            /// <summary>
            /// Built-in values; the static constructor uses them when the configuration section is
            /// missing or has an empty range list.
            /// </summary>
            public ClusteringHandlerConfiguration()
            {
                // Larger ratios mean a view narrower relative to the limit, and they map to more
                // boxes, from 30 up to 80.
                GeoBoxCountRanges = new List<BoxCountRange>
                {
                    new BoxCountRange(new DataRange<double>(0.05, FieldRangeType.InclusiveAndExclusive, 1, FieldRangeType.Inclusive), 30),
                    new BoxCountRange(new DataRange<double>(1, FieldRangeType.InclusiveAndExclusive, 20, FieldRangeType.Inclusive), 40),
                    new BoxCountRange(new DataRange<double>(20, FieldRangeType.InclusiveAndExclusive, 40, FieldRangeType.Inclusive), 50),
                    new BoxCountRange(new DataRange<double>(40, FieldRangeType.InclusiveAndExclusive, 60, FieldRangeType.Inclusive), 60),
                    new BoxCountRange(new DataRange<double>(60, FieldRangeType.InclusiveAndExclusive, 80, FieldRangeType.Inclusive), 70),
                    new BoxCountRange(new DataRange<double>(80, FieldRangeType.InclusiveAndExclusive), 80),
                };

                // Ratios from 0 to 4 map to 60 down to 30 boxes; a ratio above 4 matches none of
                // these, leaving the default of 20.
                ImageBoxCountRanges = new List<BoxCountRange>
                {
                     new BoxCountRange(new DataRange<double>(0, FieldRangeType.InclusiveAndExclusive, 1, FieldRangeType.Inclusive), 60),
                     new BoxCountRange(new DataRange<double>(1, FieldRangeType.InclusiveAndExclusive, 2, FieldRangeType.Inclusive), 50),
                     new BoxCountRange(new DataRange<double>(2, FieldRangeType.InclusiveAndExclusive, 3, FieldRangeType.Inclusive), 40),
                     new BoxCountRange(new DataRange<double>(3, FieldRangeType.InclusiveAndExclusive, 4, FieldRangeType.Inclusive), 30),
                };
                MaxBoxCount = 160;
                IncreaseBoxCountResolution = 3840;
            }

            /// <summary>
            /// Each piece is filled independently: a missing section takes all defaults, while a
            /// loaded section with one empty range list keeps its other values and only gets that
            /// list from the defaults.
            /// </summary>
            static ClusteringHandlerConfiguration()
            {
                Default = GlobalConfigurationManager.GetConfigurationSection<ClusteringHandlerConfiguration>("ClusteringHandler");

                if (Default == null || Default.GeoBoxCountRanges.Count == 0 || Default.ImageBoxCountRanges.Count == 0)
                {
                    var defaultConfig = new ClusteringHandlerConfiguration();
                    if (Default == null)
                    {
                        Default = defaultConfig;
                    }
                    if (Default.GeoBoxCountRanges.Count == 0)
                    {
                        Default.GeoBoxCountRanges = defaultConfig.GeoBoxCountRanges;
                    }
                    if (Default.ImageBoxCountRanges.Count == 0)
                    {
                        Default.ImageBoxCountRanges = defaultConfig.ImageBoxCountRanges;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a range of ratio values with the box count to use when a ratio falls inside it.
        /// </summary>
        public class BoxCountRange
        {
            DataRange<double> m_range;

            /// <summary>
            /// Copies the bounds and bound types of the given range into separate properties, which
            /// are what the Range getter reads back.
            /// </summary>
            public BoxCountRange(DataRange<double> dataRange, int count)
            {
                Range = dataRange;
                LowerRange = Convert.ToDouble(dataRange.LowerValue);
                UpperRange = Convert.ToDouble(dataRange.UpperValue);
                LowerFieldRangeType = dataRange.LowerBoundOperator;
                UpperFieldRangeType = dataRange.UpperBoundOperator;
                Count = count;
            }
            
            /// <summary>
            /// The getter rebuilds the range from LowerRange, UpperRange and the two bound types on
            /// every read, overwriting the field, so what Range returns is decided by those four
            /// properties and not by the last value given to the setter.
            /// </summary>
            public DataRange<double> Range
            {
                get
                {
                    m_range = new DataRange<double>(LowerRange, LowerFieldRangeType, UpperRange, UpperFieldRangeType);
                    return m_range;
                }
                set { m_range = value; }
            }

            public double LowerRange { get; set; }
            public double UpperRange { get; set; }

            public FieldRangeType LowerFieldRangeType { get; set; }
            public FieldRangeType UpperFieldRangeType { get; set; }

            public int Count { get; set; }
        }

        /// <summary>
        /// Shortcut to the configuration section loaded once by the ClusteringHandlerConfiguration
        /// static constructor.
        /// </summary>
        public static ClusteringHandlerConfiguration Settings
        {
            get
            {
                return ClusteringHandlerConfiguration.Default;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Minimum number of members, counting the item itself, for a first-pass item to start a
        /// cluster; set by the static constructor and capped at MaxDensity when used.
        /// </summary>
        public static int Density { get; private set; }

        public static int Epsilon { get; private set; }

        /// <summary>
        /// Fewest clusterable objects a first-pass input needs for clustering to run; below it the
        /// input comes back unchanged.
        /// </summary>
        public static int MinObjectCount { get; set; }

        /// <summary>
        /// Minimum longitude width of the view, in degrees, for clustering to run; it is also the
        /// numerator of the geo box-count ratio.
        /// </summary>
        public static double ClusterViewDistanceGeoLimit { get; set; }

        /// <summary>
        /// When false, the first pass uses 20 cells across the longer side of the control, skipping
        /// the range lookup and the wide-screen doubling.
        /// </summary>
        public static bool EnableHighAccuracyClustering { get; set; }

        #endregion

        #region Private Members

        private static readonly ILogger m_logger = GlobalLogManager.GetClassLogger(typeof(ClusteringHandler));

        /// <summary>
        /// Clustering switch read from the maps configuration; when no UI configuration is found it
        /// stays true.
        /// </summary>
        private static readonly bool m_enabledInConfig;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once before first use of the class; reads the maps section of the current UI
        /// application configuration, or falls back to built-in values.
        /// </summary>
        static ClusteringHandler()
        {
            m_enabledInConfig = true;

            UiApplicationConfigurationBase configBase = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            if (configBase != null)
            {
                var mapSection = configBase.Maps;
                m_enabledInConfig = mapSection.EnableClustering;
                // A configured density below ClusterMergeDensity is replaced with 3: 0 or 1 become
                // 3, while 2 is kept as is.
                Density = mapSection.ClusterDensity < ClusterMergeDensity ? 3 : mapSection.ClusterDensity;
                MinObjectCount = mapSection.ClusterMinObjectCount;
                ClusterViewDistanceGeoLimit = mapSection.ClusterViewDistanceGeoLimit;
                EnableHighAccuracyClustering = mapSection.EnableHighAccuracyClustering;
            }
            else
            {
                // Without a UI configuration EnableHighAccuracyClustering keeps its default of
                // false, so ConfigureBoxCount returns 20.
                Density = 3;
                MinObjectCount = 3;
                ClusterViewDistanceGeoLimit = 1e-3;
            }
        }

        #endregion


        #region Private classes

        /// <summary>
        /// Item
        /// </summary>
        private class Item
        {
            #region Constructors

            /// <summary>
            /// Line and column are the grid cell indices found by BoxFromMapObject; when no pixel
            /// position is given, Coordinates keeps its default Point value.
            /// </summary>
            public Item(IMapObject mapObject, Point? coordinates, int line, int column)
            {
                if (coordinates != null)
                {
                    Coordinates = coordinates.Value;
                }

                Line = line;
                Column = column;

                MapObject = mapObject;

                Status = Status.Unknown;

                // Filled in both directions by the neighbour search, so it holds the MatchingId of
                // every item found within epsilon until the neighbour cap is reached.
                ItemsInRange = new List<int>();
                
            }

            #endregion

            #region Public properties

            public int Column
            {
                get;
                private set;
            }

            public Point Coordinates
            {
                get;
                private set;
            }

            /// <summary>
            /// Set after an item's neighbours have been searched; later items skip it, so each pair
            /// is measured only once.
            /// </summary>
            public bool IsEvaluated
            {
                get;
                set;
            }

            public List<int> ItemsInRange
            {
                get;
            }

            public int Line
            {
                get;
                private set;
            }

            public IMapObject MapObject
            {
                get;
                private set;
            }

            /// <summary>
            /// Index of the item in the itemsAccess array; neighbour lists store these ids and
            /// GetItemsFromMatchingIds turns them back into items.
            /// </summary>
            public int MatchingId
            {
                get;
                set;
            }

            public Status Status
            {
                get;
                set;
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Returns the ItemsInRange list itself, so counting it reflects every neighbour added
            /// so far.
            /// </summary>
            public IEnumerable<Int32> GetItemsInRange()
            {
                return ItemsInRange;
            }
            #endregion
        }


        /// <summary>
        /// Geographic corners of one grid cell, computed from the view area when the grid is built.
        /// </summary>
        private class BoundingBox
        {
            public BoundingBox(Coordinate topLeft, Coordinate bottomRight)
            {
                TopLeft = topLeft;
                BottomRight = bottomRight;
            }

            #region Public Properties

            public Coordinate TopLeft { get; private set; }

            public Coordinate BottomRight { get; private set; }

            #endregion
        }

        /// <summary>
        /// Box
        /// </summary>
        private class Box
        {
            #region Constructors

            public Box()
            {
                
            }
            #endregion

            #region Public Properties

            public BoundingBox BoundingBox { get; set; }

            /// <summary>
            /// Items assigned to this cell; the neighbour search reads these as candidates for each
            /// item in this or an adjacent cell.
            /// </summary>
            public List<Item> Items { get; set; }

            #endregion
        }

        #endregion

        #region Public Methods - Static

        /// <summary>
        /// Runs a first pass over all objects, then keeps merging the clusters it produced until a
        /// merge pass stops reducing the number of objects. Returns the input unchanged when the
        /// dispatcher or engine is missing or the view is too narrow, and an empty list if
        /// cancellation was requested.
        /// </summary>
        public static async Task<IEnumerable<IMapObject>> Clusterize(Dispatcher dispatcher, IEnumerable<IMapObject> extMapObjects, IMapEngine mapEngine, CancellationToken cancellationToken)
        {
            if (dispatcher == null ||
                mapEngine == null ||
                !AreClustersVisible(mapEngine))
            {
                return extMapObjects;
            }

            // When this pass gets past its early checks, it returns unclusterable objects,
            // existing clusters, outliers and new clusters, and objects outside the view are left
            // out.
            IEnumerable<IMapObject> clusters = await Clusterize(dispatcher, extMapObjects, mapEngine, cancellationToken, isClusteringClusters: false);

            // Non-cluster results are set aside here so that the merge passes below only see
            // clusters.
            List<IMapObject> mapObjects = clusters.Where(x => !(x is MOCluster)).ToList();

            // Starting with previousCount above count makes the loop run at least once. Each
            // iteration counts the clusters going in and all objects coming out; for example 12
            // clusters merging into 7 runs again, while 7 in and 7 out stops.
            int previousCount = 1;
            int count = 0;
            while (previousCount > count)
            {
                IEnumerable<IMapObject> mapObjectsToCluster = clusters.Where(x => x is MOCluster);
                previousCount = mapObjectsToCluster.Count();

                clusters = await Clusterize(dispatcher, mapObjectsToCluster, mapEngine, cancellationToken, isClusteringClusters: true);

                count = clusters.Count();
            }
            
            // Adds the objects from the last merge pass after the non-cluster objects from the
            // first pass.
            mapObjects.AddRange(clusters);

            // Each pass returns an empty list on cancellation too; this check also covers a
            // request made after the last pass.
            if (cancellationToken.IsCancellationRequested)
            {
                return new List<IMapObject>();
            }

            return mapObjects;
        }

        /// <summary>
        /// For geolocalized maps the view must be wider than ClusterViewDistanceGeoLimit in
        /// longitude; with the default 1e-3, a view spanning 0.0005 degrees is not clustered. Other
        /// maps always qualify.
        /// </summary>
        private static bool AreClustersVisible(IMapEngine mapEngine)
        {
            if (mapEngine == null)
            {
                return false;
            }

            if (mapEngine.IsGeoLocalized)
            {
                LatLngRectangle currentView = mapEngine.GetViewArea(true);
                return currentView.BottomRight.Longitude - currentView.TopLeft.Longitude > ClusterViewDistanceGeoLimit;
            }

            return true;
        }

        /// <summary>
        /// One clustering pass. With isClusteringClusters false it uses the configured density and
        /// a box count from ConfigureBoxCount; with true it skips the visibility checks and uses
        /// ClusterMergeDensity and a fixed 40-pixel radius, so clusters closer than that merge.
        /// </summary>
        private static async Task<IEnumerable<IMapObject>> Clusterize(Dispatcher dispatcher, IEnumerable<IMapObject> extMapObjects, IMapEngine mapEngine, CancellationToken cancellationToken, bool isClusteringClusters)
        {
            // Materialised once because the input is enumerated several times below.
            List<IMapObject> mapObjects = extMapObjects.ToList();

            // Merge passes skip EvaluateVisibility, so neither the config switch nor
            // MinObjectCount stops clusters from merging.
            if (mapEngine == null ||
                (!isClusteringClusters && !EvaluateVisibility(mapObjects)))
            {
                return mapObjects;
            }

            var mapControlSize = mapEngine.GetMapControlSize();
            var mapControlBounds = LatLngRectangle.Empty;
            // The view area is read through the dispatcher and captured by the lambda before the
            // code below uses it.
            await dispatcher.SafeInvokeAsync(() => mapControlBounds = mapEngine.GetViewArea(true));

            // Calculate the total of boxes that we need to have 
            var boxCount = await ConfigureBoxCount(mapControlSize, mapEngine, dispatcher);

            // The check returns when either side is non-positive, so a zero side never reaches
            // the divisions below.
            if (mapControlSize.Height <= 0 || mapControlSize.Width <= 0)
            {
                return mapObjects;
            }

            // Collects pass-through objects first, then the output of ClusterizeItems.
            var result = new List<IMapObject>();

            //Check if the density is greater than 1000, if so set it back to 1000
            var density = isClusteringClusters == false ? (Density > MaxDensity ? MaxDensity : Density) : ClusterMergeDensity;

            // Epsilon
            double epsilon = ClusterMergeEpsilon;

            m_logger.TraceDebug("Clusterize with this setup: Map control Size = ({0},{1}); BoxCount = {2}", mapControlSize.Width, mapControlSize.Height, boxCount);

            m_logger.TraceDebug("Clustering {0} items", mapObjects.Count);

            double boxHeight;
            double boxWidth;
            double lineCount, columnCount;
            int totalColumns, totalLines;

            // The longer side of the control is divided into boxCount square cells whose pixel
            // side is also the neighbour radius, so any neighbour lies in the same or an adjacent
            // cell. For example a 1600 x 900 control with 20 boxes gives 80-pixel cells, 20
            // columns and ceil(900 / 80) = 12 lines.
            if (mapControlSize.Width > mapControlSize.Height)
            {
                if (isClusteringClusters == false)
                {
                    boxWidth = mapControlSize.Width / boxCount;
                    epsilon = boxWidth;
                }
                else
                {
                    // In a merge pass the cell side is the fixed 40-pixel radius and the column
                    // count follows from the width, e.g. ceil(1000 / 40) = 25.
                    boxCount = Convert.ToInt16(Math.Ceiling(mapControlSize.Width / epsilon));
                    boxWidth = epsilon;
                }

                columnCount = boxCount;
                // lineCount keeps the fraction (11.25 in the 1600 x 900 example) so that the
                // latitude per line computed below matches the view exactly, while totalLines
                // rounds up to cover the remainder.
                lineCount = mapControlSize.Height / boxWidth;
                totalColumns = boxCount;
                totalLines = Convert.ToInt16(Math.Ceiling(mapControlSize.Height / boxWidth));
            }
            else
            {
                if (isClusteringClusters == false)
                {
                    // Portrait first pass: the height is split into boxCount lines and the column
                    // count follows from the width.
                    boxHeight = mapControlSize.Height / boxCount;
                    epsilon = boxHeight;
                }
                else
                {
                    boxCount = Convert.ToInt16(Math.Ceiling(mapControlSize.Width / epsilon));
                    boxHeight = epsilon;
                }

                lineCount = boxCount;
                columnCount = mapControlSize.Width / boxHeight;
                totalLines = boxCount;
                totalColumns = Convert.ToInt16(Math.Ceiling(mapControlSize.Width / boxHeight));
            }

            m_logger.TraceDebug("Gives this matrix of boxes: ({0},{1})", totalColumns, totalLines);
            

            // Boxes
            Box[,] bbxes = new Box[totalLines, totalColumns];

            // For each item, indicate the number of items around it
            // within a radius of epsilon distance

            List<Item> items = new List<Item>();

            // The next steps turn the pixel grid into geographic steps: longitude per column and
            // latitude per line of the view.
            Coordinate bottomRightCoordinate = mapControlBounds.BottomRight;
            double currentViewLongitudeDistance = bottomRightCoordinate.Longitude;

            Coordinate topLeftCoordinate = mapControlBounds.TopLeft;
            // With a view 10 degrees wide and 20 columns, each column spans 0.5 degrees.
            var lonBoxWidth = (currentViewLongitudeDistance - topLeftCoordinate.Longitude) / columnCount;

            topLeftCoordinate = mapControlBounds.TopLeft;
            var topLeftLatitude = topLeftCoordinate.Latitude;

            bottomRightCoordinate = mapControlBounds.BottomRight;
            var bottomRightLatitude = bottomRightCoordinate.Latitude;

            double distanceLatitude = topLeftLatitude - bottomRightLatitude;
            // Dividing by the fractional lineCount, e.g. 9 degrees over 11.25 lines, gives 0.8
            // degrees per line.
            var latBoxHeight = distanceLatitude / lineCount;

            // Generates the Boxes
            for (int line = 0; line < totalLines; line++)
            {
                for (int col = 0; col < totalColumns; col++)
                {
                    // Create the outer bbox
                    topLeftCoordinate = mapControlBounds.TopLeft;
                    var bboxTopLeftCoordinate = new Coordinate(topLeftCoordinate.Latitude - (latBoxHeight * line), topLeftCoordinate.Longitude + (lonBoxWidth * col));
                    var bboxBottomRightCoordinate = new Coordinate(bboxTopLeftCoordinate.Latitude - latBoxHeight, bboxTopLeftCoordinate.Longitude + lonBoxWidth);

                    var bbox = new BoundingBox(bboxTopLeftCoordinate, bboxBottomRightCoordinate);

                    // Create the box
                    var box = new Box();
                    box.BoundingBox = bbox;
                    box.Items = new List<Item>();

                    bbxes[line, col] = box;
                }
            }

            // Pixel positions for all objects are computed in one dispatcher call rather than one
            // call per object.
            var positionsDict = new Dictionary<IMapObject, Point?>();
            //Put calls on the main thread
            Action callDisplayThread = () =>
                {
                    foreach (var mapObject in mapObjects)
                    {
                        //reduce time calling coordinatetopixel thousands of time, returns null if not on screen or on diffferrent map
                        positionsDict.Add(mapObject, mapEngine.CoordinateToPixel(new Coordinate(mapObject.Latitude, mapObject.Longitude)));
                    }
                };

            // Runs the conversion directly when already on the dispatcher thread, otherwise
            // marshals it there.
            if (dispatcher.CheckAccess())
            {
                callDisplayThread();
            }
            else
            {
                await dispatcher.InvokeAsync(callDisplayThread);
            }

            // Link each item to a box, if the outer bbox of the box intersect with the item's bbox      
            foreach (IMapObject mapObject in mapObjects)
            {
                // Cancellation returns an empty list rather than a partial result.
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<IMapObject>();
                }

                if (!mapObject.IsClusterable) // add the unclusterizable items to the result
                {
                    result.Add(mapObject);
                    continue;
                }    

                // In the first pass existing clusters pass through untouched; they are merged only
                // by the later merge passes.
                if (mapObject is MOCluster && isClusteringClusters == false)
                {
                    result.Add(mapObject);
                    continue;
                }

                int line, col;
                // Objects whose extent does not intersect the view get no cell and are not added
                // to result, so they are absent from this pass's output.
                if (BoxFromMapObject(mapObject, mapControlBounds, lonBoxWidth, latBoxHeight, totalColumns, totalLines, out line, out col))
                {
                    // positionsDict has an entry for every object in mapObjects, so this lookup
                    // finds one; its value may be null.
                    var item = new Item(mapObject, positionsDict[mapObject], line, col);
                    bbxes[line, col].Items.Add(item);
                    items.Add(item);
                }                
            }

            // Access matrix
            Item[] itemsAccess = new Item[items.Count];
            // Id number
            ushort j = 0;

            // Assign a number
            foreach (Item item in items)
            {
                // MatchingId equals the item's index in itemsAccess, which GetItemsFromMatchingIds
                // relies on.
                item.MatchingId = j;
                itemsAccess[j] = item;
                j++;
            }

            // Pre-calculate epsilon square
            epsilon *= epsilon;

            // Times only the neighbour search, for the performance log below.
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // Evaluate all items
            foreach (Item item in itemsAccess)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return new List<IMapObject>();
                }

                // Verify all the bbox of the relevant box of the item's and every bbox around it
                foreach (Box bboxItem in GetNearBoxes(item, bbxes, totalLines, totalColumns))
                {
                    // If we hit maximum value, we might have detected a slight performance issue, in that case, we stops
                    if (item.ItemsInRange.Count >= 999)
                    {
                        break;
                    }

                    // The bbox as some items into it
                    foreach (Item itemBbox in bboxItem.Items)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            return new List<IMapObject>();
                        }

                        // If the item hasn't been evaluated yet
                        if (!itemBbox.IsEvaluated)
                        {
                            // Skips the item itself, which sits in its own cell and is not yet
                            // marked evaluated.
                            if (item.MatchingId == itemBbox.MatchingId)
                            {
                                continue;
                            }

                            // Squared pixel distance, compared with the squared epsilon to avoid a
                            // square root; e.g. points (100,100) and (150,160) give 2500 + 3600 =
                            // 6100, within an 80-pixel epsilon (6400).
                            var distanceToItem = (item.Coordinates.X - itemBbox.Coordinates.X) * (item.Coordinates.X - itemBbox.Coordinates.X) +
                                                 (item.Coordinates.Y - itemBbox.Coordinates.Y) * (item.Coordinates.Y - itemBbox.Coordinates.Y);

                            // If the distance from both item is closer or equal to epsilon
                            if (distanceToItem <= epsilon)
                            {
                                if (item.ItemsInRange.Count >= 999 || itemBbox.ItemsInRange.Count > 999) // We put only the first 999 neighbours of a point (for performance issue)
                                    break; // we stop adding items because the max value as been reached

                                // Then add the items to his items in range
                                item.ItemsInRange.Add(itemBbox.MatchingId);
                                // The link is stored on both items because the other item, once
                                // evaluated, will not look back at this one.
                                itemBbox.ItemsInRange.Add(item.MatchingId);
                            }
                        } //IsEvaluated
                    }     //bboxItem.Items
                }         //GetNearBoxes

                // No more need to evaluate this item when it comes again, avoid redundancy
                item.IsEvaluated = true;
            }             //itemsAccess
            
            stopwatch.Stop();
            m_logger.TracePerformance("Indexing items took {0} ms", stopwatch.ElapsedMilliseconds);

            if (cancellationToken.IsCancellationRequested)
            {
                return new List<IMapObject>();
            }

            // then combine the base (core points), items together to make the clusters
            result.AddRange(ClusterizeItems(itemsAccess, density));

            m_logger.TraceDebug("Resulting in {0} items with {1} clusters", result.Count, result.Count(x => x is MOCluster));

            return result;
        }

        /// <summary>
        /// Picks how many cells span the longer side of the control in the first pass: 20 by
        /// default, or with high accuracy enabled a count from the configured ranges, doubled for
        /// very wide controls.
        /// </summary>
        private static async Task<int> ConfigureBoxCount(Size mapControlSize, IMapEngine mapEngine, Dispatcher dispatcher)
        {
            int boxCount = 20; //20 by default
            if (!EnableHighAccuracyClustering)
            {
                return boxCount; // if high accuracy is disable, we just use the default size of 20 instead of evaluating each map box.
            }

            //Configure box count
            if (mapEngine.IsGeoLocalized)
            {
                // The control's pixel corners are converted to coordinates through the engine on
                // the dispatcher thread.
                Coordinate topLeftCoordinate = new Coordinate();
                Coordinate bottomRightCoordinate = new Coordinate();

                Action callDisplayThread = () =>
                    {
                        topLeftCoordinate = mapEngine.PixelToCoordinate(new Point(0, 0));
                        bottomRightCoordinate = mapEngine.PixelToCoordinate(new Point(mapControlSize.Width, mapControlSize.Height));
                    };

                if (dispatcher.CheckAccess())
                {
                    callDisplayThread();
                }
                else
                {
                    await dispatcher.InvokeAsync(callDisplayThread);
                }

                //Calculate ratio
                var distance = ClusterViewDistanceGeoLimit * Math.Sqrt(2);
                // The square-root-of-two factors cancel, so the ratio below is
                // ClusterViewDistanceGeoLimit divided by the view's longitude width, times 10000.
                var mapControlDistance = (bottomRightCoordinate.Longitude - topLeftCoordinate.Longitude) * Math.Sqrt(2);

                // Example: a limit of 1e-3 and a view 1 degree wide give 0.001 / 1 * 10000 = 10,
                // which falls in the default range from 1 to 20 and selects 40 boxes. A ratio
                // matching no range leaves 20.
                double ratio = distance / mapControlDistance * 10000; //10000 for easier range

                foreach (var boxRange in Settings.GeoBoxCountRanges)
                {
                    if (boxRange.Range.ContainsValue(ratio))
                    {
                        boxCount = boxRange.Count;
                        break;
                    }
                }
            }
            else
            {
                double zoomDifference = 0;
                Action callDisplayThread = () =>
                    {
                        // Ratio of the maximum zoom to the current zoom; e.g. 10 / 4 = 2.5 selects
                        // 40 boxes with the default image ranges.
                        zoomDifference = mapEngine.GetMaxZoomLevel() / mapEngine.GetZoomLevel();
                    };

                if (dispatcher.CheckAccess())
                {
                    callDisplayThread();
                }
                else
                {
                    await dispatcher.InvokeAsync(callDisplayThread);
                }

                foreach (var boxRange in Settings.ImageBoxCountRanges)
                {
                    if (boxRange.Range.ContainsValue(zoomDifference))
                    {
                        boxCount = boxRange.Count;
                        break;
                    }
                }
            }

            //Increase boxCount if control resolution is higher
            if (mapControlSize.Width >= Settings.IncreaseBoxCountResolution)
            {
                // Example: 40 boxes on a control 3840 pixels wide become 80; 100 would become 200
                // and is capped at the default MaxBoxCount of 160.
                var doubleBox = boxCount * 2;
                boxCount = doubleBox < Settings.MaxBoxCount ? doubleBox : Settings.MaxBoxCount;
            }

            return boxCount;
        }

        //
        // Evaluate if we should cluster
        //
        private static bool EvaluateVisibility(IEnumerable<IMapObject> extMapObjects)
        {
            if (!m_enabledInConfig) // Clustering is activated in the config
            {
                return false;
            }

            if (extMapObjects == null)
            {
                return false;
            }

            //No need to cluster if the feature is disabled
            if (!FeatureAvailabilityManager.Instance.IsAvailable("39889E92-6622-44E2-B08D-3D7C3FC50D03"))
            {
                return false;
            }

            // Counts only clusterable objects; with MinObjectCount 3, two clusterable objects
            // among many others come back unclustered.
            if (extMapObjects.Count(extMapObject => extMapObject.IsClusterable) >= MinObjectCount)
            {
                return true; // clustering is enabled
            }

            return false; // not enough object to justify clustering
        }

        /// <summary>
        /// Flattens nested clusters: when a cluster is merged, its members are copied in rather
        /// than the cluster object itself, so cluster.Items counts underlying map objects.
        /// </summary>
        private static void AddItem(MOCluster cluster, Item item)
        {
            if (item.MapObject is MOCluster)
            {
                MOCluster mapObjectToAdd = item.MapObject as MOCluster;
                cluster.Items.AddRange(mapObjectToAdd.Items);
            }
            else
            {
                cluster.Items.Add(item.MapObject);
            }
        }
        //
        // Gets the box coordinate from a map object and boxes
        //
        private static bool BoxFromMapObject(IMapObject mapObject, LatLngRectangle currentView, double boxWidth, double boxHeight, 
                                             int totalColumns, int totalLines, out int line, out int column)
        {
            // The outs are set first so they hold 0 when the method returns false.
            line = 0;
            column = 0;
            double height = mapObject.RelativeHeight;
            double width = mapObject.RelativeWidth;

            var topLeftCoordinate = new Coordinate(mapObject.Latitude, mapObject.Longitude);
            var bottomRightCoordinate = new Coordinate(mapObject.Latitude, mapObject.Longitude);
            // RelativeHeight and RelativeWidth are applied as extents in latitude and longitude
            // around the object's position; NaN leaves that axis as a single point.
            if (!double.IsNaN(height))
            {
                topLeftCoordinate.Latitude += height / 2;
                bottomRightCoordinate.Latitude -= height / 2;
            }

            if (!double.IsNaN(width))
            {
                topLeftCoordinate.Longitude -= width / 2;
                bottomRightCoordinate.Longitude += width / 2;
            }

            //Current coordinate are not the same type between objects, that's why there is a little bit of math
            var mapObjectView = new LatLngRectangle(topLeftCoordinate, bottomRightCoordinate);

            //intersects
            if (!currentView.IntersectWith(mapObjectView))
            {
                return false; // object is not in the view
            }

            // The line index is measured up from the bottom of the view using the object's top
            // edge, and the column index uses its right edge. Both are clamped to the grid.
            double latitude = Math.Max((topLeftCoordinate.Latitude - currentView.BottomRight.Latitude) / boxHeight, 0);
            // Example: a view starting at longitude 10 with 0.5-degree columns puts an object
            // whose right edge is at 11.7 in column (int)3.4 = 3.
            double longitude = Math.Max((bottomRightCoordinate.Longitude - currentView.TopLeft.Longitude) / boxWidth, 0);

            // size is limited to the total of boxes            
            line = (int)Math.Min(latitude, totalLines - 1);
            column = (int)Math.Min(longitude, totalColumns - 1);
            return true;
            
        }

        /// <summary>
        /// Sets the cluster's bounding rectangle and moves its position to the middle of it; Items
        /// is not empty here because ClusterizeItems calls this only when it holds at least density
        /// members.
        /// </summary>
        private static void CalculateItemsBounding(MOCluster cluster)
        {
            double top = cluster.Items.Select(k => k.Latitude).Max();
            double bottom = cluster.Items.Select(k => k.Latitude).Min();
            double left = cluster.Items.Select(k => k.Longitude).Min();
            double right = cluster.Items.Select(k => k.Longitude).Max();

            // top is the largest latitude and left the smallest longitude among the members.
            cluster.ItemsBounding = new LatLngRectangle(top, left, bottom, right);

            // Calculate the geographic center of the items bounding
            cluster.Latitude = ((bottom - top) / 2) + top;
            // For longitudes 4 and 8, ((8 - 4) / 2) + 4 = 6; the latitude line above yields the
            // midpoint the same way.
            cluster.Longitude = ((right - left) / 2) + left;
        }

        /// <summary>
        /// Returns the item's own cell plus each existing cell among the eight around it; an item
        /// in a corner cell gets 4 cells, one on an edge 6, an inner one 9.
        /// </summary>
        private static IEnumerable<Box> GetNearBoxes(Item item, Box[,] bbxes, int totalLines, int totalColumns)
        {
            List<Box> boxes = new List<Box>();

            // We choose the current box first
            boxes.Add(bbxes[item.Line, item.Column]);

            bool hasTop = false, hasBottom = false, hasRight = false, hasLeft = false;

            // We add the 8 other box around
            if (item.Line >= 1)
            {
                boxes.Add(bbxes[item.Line - 1, item.Column]);
                hasTop = true;
            }

            if (item.Line < totalLines - 1)
            {
                boxes.Add(bbxes[item.Line + 1, item.Column]);
                hasBottom = true;
            }

            if (item.Column >= 1)
            {
                boxes.Add(bbxes[item.Line, item.Column - 1]);
                hasLeft = true;
            }

            if (item.Column < totalColumns - 1)
            {
                boxes.Add(bbxes[item.Line, item.Column + 1]);
                hasRight = true;
            }

            // Diagonal cells are added only when both of their sides exist, so no index leaves the
            // grid.
            if (hasTop)
            {
                if (hasLeft) boxes.Add(bbxes[item.Line - 1, item.Column - 1]);
                if (hasRight) boxes.Add(bbxes[item.Line - 1, item.Column + 1]);
            }

            if (hasBottom)
            {
                if (hasLeft) boxes.Add(bbxes[item.Line + 1, item.Column - 1]);
                if (hasRight) boxes.Add(bbxes[item.Line + 1, item.Column + 1]);
            }

            return boxes;
        }

        // Returns M Clusters
        private static IEnumerable<IMapObject> ClusterizeItems(Item[] items, int density)
        {
            // Visits items in MatchingId order; each unvisited item either becomes an outlier or
            // seeds a cluster that ExpandCluster grows.
            List<IMapObject> clusters = new List<IMapObject>();
            List<Item> outliers = new List<Item>();

            // Itterate each item
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();


            foreach (var item in items)
            {
                // Items already claimed by an earlier expansion, or already marked outlier, are
                // skipped.
                if (item.Status == Status.Unknown)
                {
                    var itemsInRange = item.GetItemsInRange();

                    //Considering the item itself
                    if (itemsInRange.Count() + 1 < density) // do not have enough item to join
                    {
                        // Example with density 3: an item with one neighbour gives 1 + 1 = 2 < 3
                        // and is an outlier for now.
                        item.Status = Status.Outlier;
                        outliers.Add(item);
                    }
                    else
                    {
                        item.Status = Status.CorePoint;
                        var cluster = new MOCluster();

                        // Then itterate each item into it's item in range
                        // and add them until we have all the corepoint linked together

                        // This will fill the cluster with all the item clustered and flag them has clusterized
                        ExpandCluster(item, GetItemsFromMatchingIds(itemsInRange, items).ToList(), items, cluster, density);

                        // If the expansion gathered fewer members than the density, the gathered
                        // objects are returned individually, without a cluster.
                        if (cluster.Items.Count < density)
                        {
                            clusters.AddRange(cluster.Items);
                        }
                        else
                        {
                            CalculateItemsBounding(cluster);

                            // Add the item to the list of map object returned
                            clusters.Add(cluster);
                        }
                    }
                }
            }

            stopwatch.Stop();

            m_logger.TracePerformance("Clustering items took {0} ms", stopwatch.ElapsedMilliseconds);

            // add the outliers to the result
            clusters.AddRange(outliers.Where(x => x.Status == Status.Outlier).Select(x => x.MapObject));

            // Outliers later claimed by a cluster had their status changed to CorePoint, so the
            // filter above keeps them from being returned twice.
            return clusters.ToList();
        }

        /// <summary>
        /// Lazily maps neighbour ids back to items; ids index directly into items, which holds each
        /// item at its MatchingId.
        /// </summary>
        private static IEnumerable<Item> GetItemsFromMatchingIds(IEnumerable<Int32> neighborItemsIds, Item[] items)
        {
            foreach (var matchingId in neighborItemsIds)
            {
                yield return items[matchingId];
            }
        }

        // This method is part of the algorithm DBSCAN (https://en.wikipedia.org/wiki/DBSCAN)
        private static void ExpandCluster(Item item, IEnumerable<Item> neighborItems, Item[] items, MOCluster cluster, int density)
        {

            //Add the item itself (the core point of the cluster)
            AddItem(cluster, item);

            // Create a new queue for the item
            var queue = new Queue<Item>();

            // Add all the item in range into the queue
            foreach (var itemInRange in neighborItems)
            {
                // The seed's neighbours are queued whatever their status; the status check below
                // skips those already in a cluster.
                queue.Enqueue(itemInRange);
            }

            // While there's still item into the queue
            while (queue.Count > 0)
            {
                var currentItem = queue.Dequeue();

                // When the item has not been taken already
                if (currentItem.Status == Status.Unknown || currentItem.Status == Status.Outlier)
                {
                    // Any unvisited or outlier item reached here joins the cluster and is marked
                    // CorePoint, so an item queued several times is still added once.
                    currentItem.Status = Status.CorePoint;
                    AddItem(cluster, currentItem);

                    var itemsInRange = currentItem.GetItemsInRange();

                    // If the item has enough neightbours
                    // (fill the| and reset the itemsInrange) // +1 is considering the item itself
                    if (itemsInRange.Count() + 1 >= density)
                    {
                        // Only items with enough neighbours spread the cluster further; others
                        // join as edge members. The seed is already CorePoint, so it is not added
                        // twice.
                        foreach (var itemFromQueue in GetItemsFromMatchingIds(itemsInRange, items))
                        {
                            queue.Enqueue(itemFromQueue);
                        }
                    }
                }  // clustered status
            } // while
        }
        #endregion
    }
}
