using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Diagnostics.Logging;
using Lantedor.Drawing;
using Lantedor.Drawing.Extensions;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Configuration;
using Lantedor.Platform.Maps.Tiles;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Implements IMiniMap which is a zoom-out version of the current map.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1724: TypeNamesMustNotMatchNamespaces", Justification="Namespace contains functionality not exposed publicly")]
    public partial class MiniMap : IDisposable, IMiniMap
    {
        private const int DefaultMiniMapSize = 150;
        private static readonly int MinMapSize = 350;

        public static readonly DependencyProperty IsMapFullyVisibleProperty = DependencyProperty.Register("IsMapFullyVisible", typeof(bool), typeof(MiniMap), new PropertyMetadata(false, OnIsMapFullyVisiblePropertyChanged));
        public static readonly DependencyProperty IsMapSupportedProperty = DependencyProperty.Register("IsMapSupported", typeof(bool), typeof(MiniMap), new PropertyMetadata(false, OnIsMapSupportedPropertyChanged));
        public static readonly DependencyProperty IsMapTooSmallProperty = DependencyProperty.Register("IsMapTooSmall", typeof(bool), typeof(MiniMap), new PropertyMetadata(false, OnIsMapTooSmallPropertyChanged));
        public static readonly DependencyProperty MapBackgroundColorProperty = DependencyProperty.Register("MapBackgroundColor", typeof(SolidColorBrush), typeof(MiniMap), new PropertyMetadata(System.Windows.Media.Brushes.White));
        public static readonly DependencyProperty MapImageProperty = DependencyProperty.Register("MapImage", typeof(ImageSource), typeof(MiniMap), new PropertyMetadata());
        public static readonly DependencyProperty MiniMapSizeProperty = DependencyProperty.Register("MiniMapSize", typeof(int), typeof(MiniMap), new PropertyMetadata(DefaultMiniMapSize, OnMiniMapSizePropertyChanged));
        internal static readonly DependencyProperty IsMiniMapVisibleProperty = DependencyProperty.Register("IsMiniMapVisible", typeof(bool), typeof(MiniMap));
        public static readonly DependencyProperty AllowPanProperty = DependencyProperty.Register("AllowPan", typeof(bool), typeof(MiniMap), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowZoomProperty = DependencyProperty.Register("AllowZoom", typeof(bool), typeof(MiniMap), new PropertyMetadata(true));

        private readonly ILogger m_logger;

        private IMapEngine m_mapEngine;
        private Guid m_mapId;
        private IMiniMapOwner m_owner;
        private TilesMapProvider m_provider;
        private IWorkspace m_workspace;

        // Pan info
        private Point? m_lastPosition;

        private IMapPanningSupport PanningMapEngine
        {
            get { return m_mapEngine as IMapPanningSupport; }
        }

        #region Properties

        public bool IsMapFullyVisible
        {
            get { return (bool)GetValue(IsMapFullyVisibleProperty); }
            private set { SetValue(IsMapFullyVisibleProperty, value); }
        }

        public bool IsMapSupported
        {
            get { return (bool)GetValue(IsMapSupportedProperty); }
            private set { SetValue(IsMapSupportedProperty, value); }
        }

        public bool IsMapTooSmall
        {
            get { return (bool)GetValue(IsMapTooSmallProperty); }
            private set { SetValue(IsMapTooSmallProperty, value); }
        }

        public bool IsMiniMapVisible
        {
            get { return (bool)GetValue(IsMiniMapVisibleProperty); }
            set { SetValue(IsMiniMapVisibleProperty, value); }
        }

        public SolidColorBrush MapBackgroundColor
        {
            get { return (SolidColorBrush)GetValue(MapBackgroundColorProperty); }
            set { SetValue(MapBackgroundColorProperty, value); }
        }

        public ImageSource MapImage
        {
            get { return (ImageSource)GetValue(MapImageProperty); }
            set { SetValue(MapImageProperty, value); }
        }

        public int MiniMapSize
        {
            get { return (int)GetValue(MiniMapSizeProperty); }
            set { SetValue(MiniMapSizeProperty, value); }
        }

        public bool AllowPan
        {
            get { return (bool)GetValue(AllowPanProperty); }
            set { SetValue(AllowPanProperty, value); }
        }

        public bool AllowZoom
        {
            get { return (bool)GetValue(AllowZoomProperty); }
            set { SetValue(AllowZoomProperty, value); }
        }

        bool IMiniMap.IsVisible
        {
            get { return this.IsVisible; }
        }

        Visibility IMiniMap.Visibility
        {
            get { return this.Visibility; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MiniMap"/> class.
        /// </summary>
        public MiniMap()
        {
            InitializeComponent();
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            // This sets the shadow once after InitializeComponent, because the named geometry
            // elements do not exist before that call.
            UpdatePreviewRectangleShadowSize();
        }

        public void Dispose()
        {
            // Owner events are removed here, so the owner does not keep calling into a disposed
            // control.
            m_logger.Dispose();
            UnsubscribeMiniMapOwner();
        }

        #region Event Handlers Methods

        private static void OnIsMapFullyVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        private static void OnIsMapSupportedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        private static void OnIsMapTooSmallPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.EvaluateVisibility();
        }

        private static void OnMiniMapSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MiniMap)?.OnMiniMapSizeChanged();
        }

        private void OnMapEngineLoaded(object sender, EventArgs e)
        {
            // The engine is taken from the owner only when it reports loaded. Until then, all
            // conversions return null.
            m_mapEngine = m_owner.MapEngine;
            BeginCalculateViewAreaRectangle();
        }

        private void OnMiniMapSizeChanged()
        {
            UpdatePreviewRectangleShadowSize();
        }

        private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePreviewRectangleShadowSize();
        }

        private void OnOwnerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MinMapSize is 350. An owner that is 349 pixels on either side counts as too small.
            IsMapTooSmall = e.NewSize.Width < MinMapSize || e.NewSize.Height < MinMapSize;
        }

        #region Touch Methods

        /// <summary>
        /// Called when left button is pushed on the mouse ouside the minimap rectangle on the canvas
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// the mouse arguments
        /// </param>
        private void OnCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!AllowPan || m_owner == null)
            {
                return;
            }

            PanningMapEngine?.StartPanning();

            m_lastPosition = e.GetPosition(m_canvas);

            // A click outside the current view rectangle recenters there at once. A click inside
            // only starts a drag, so grabbing the rectangle does not move the map.
            if (m_rectangleGeometry?.Rect.Contains(m_lastPosition.Value) == false)
            {
                SetMapCenter(m_lastPosition.Value);
            }

            // Capture goes to the rectangle so MouseMove and MouseLeftButtonUp keep arriving while
            // the cursor leaves the canvas. The canvas handlers still see those events through
            // bubbling, because the rectangle is its child.
            m_rectangle.CaptureMouse();
        }

        /// <summary>
        /// Called when a move occurs on the mouse while over the canvas
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// the mouse arguments
        /// </param>
        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            if (!m_lastPosition.HasValue || !AllowPan)
            {
                return;
            }

            var currentPosition = e.GetPosition(m_canvas);

            var movement = new Point(currentPosition.X - m_lastPosition.Value.X, currentPosition.Y - m_lastPosition.Value.Y);

            // Zero-movement events, such as those raised right after capture, are ignored so they
            // do not recenter the map.
            if (Math.Abs(movement.X) < double.Epsilon && Math.Abs(movement.Y) < double.Epsilon)
            {
                return;
            }

            // The drag moves the current view rectangle's center by the mouse delta rather than
            // jumping to the cursor. That way grabbing the rectangle off-center does not snap it.
            var center = new Point(Canvas.GetLeft(m_rectangle) + m_rectangle.Width / 2, Canvas.GetTop(m_rectangle) + m_rectangle.Height / 2);

            var newCenter = new Point(center.X + movement.X, center.Y + movement.Y);

            SetMapCenter(newCenter);

            // The last position only advances after a handled move, so deltas accumulate from the
            // last applied point.
            m_lastPosition = currentPosition;
        }

        /// <summary>
        /// Called when the left button of the mouse is released
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// the mouse arguments
        /// </param>
        private void OnCanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This runs even if the press was ignored, so EndPanning may be called without a
            // matching StartPanning.
            PanningMapEngine?.EndPanning();
            m_lastPosition = null;
            m_rectangle.ReleaseMouseCapture();
        }

        /// <summary>
        /// Called when a hovering gesture happens on canvas
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// the mouse arguments
        /// </param>
        private void OnCanvasMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (m_owner == null || !AllowZoom)
            {
                return;
            }

            // Any non-positive delta, including zero, zooms out.
            if (e.Delta > 0)
            {
                m_owner?.ZoomIn();
            }
            else
            {
                m_owner?.ZoomOut();
            }
        }

        #endregion Touch Methods

        /// <summary>
        /// Called when view area changed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments</param>
        private void OnViewAreaChanged(object sender, EventArgs e)
        {
            CalculateViewAreaRectangle();
        }

        #endregion Event Handlers Methods

        /// <summary>
        /// Called when the MiniMap needs to be initilized
        /// </summary>
        /// <param name="workspace">The workspace to initialize the minimap with</param>
        /// <param name="miniMapOwner">The MiniMap owner</param>
        public void Initialize(IWorkspace workspace, IMiniMapOwner miniMapOwner)
        {
            m_workspace = workspace;
            m_owner = miniMapOwner;
            SubscribeMiniMapOwner();
        }

        /// <summary>
        /// Called when the map needs to be changed
        /// </summary>
        /// <param name="mapId">GUID of the map or GUID.Empty</param>
        public void SetMap(Guid mapId)
        {
            m_mapId = mapId;
            // The update is queued on the dispatcher, so SetMap returns before the image is built
            // and may be called from another thread.
            this.Dispatcher.SafeBeginInvoke(UpdateMiniMap);
        }

        /// <summary>
        /// Calls when the PIP needs to make itself visible
        /// </summary>
        public void Show()
        {
            // This assumes Initialize has been called; m_owner is not null-checked here.
            if (!m_owner.IsMiniMapEnabled)
            {
                return;
            }
            this.Visibility = Visibility.Visible;
            // The rectangle is recomputed after becoming visible, once layout has run.
            BeginCalculateViewAreaRectangle();
        }

        /// <summary>
        /// Called when the PIP needs to hide itself
        /// </summary>
        public void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Toggles the PIP visibility
        /// </summary>
        public void ToggleVisibility()
        {
            if (this.Visibility == Visibility.Visible)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        private void BeginCalculateViewAreaRectangle()
        {
            // The work is queued at Render priority so the calculation runs after pending layout,
            // once ActualWidth and ActualHeight of the canvas hold current values.
            this.Dispatcher.BeginInvoke(new Action(CalculateViewAreaRectangle), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Calculates the view area rectangle.
        /// </summary>
        private void CalculateViewAreaRectangle()
        {
            // This runs before the visibility test on purpose. IsMapFullyVisible feeds
            // IsMiniMapVisible, so it must be refreshed even while the mini-map is hidden, or the
            // mini-map could never reappear.
            CheckMapFullyInsideViewArea();

            // To avoid computation when minimap is not visible
            if (IsMiniMapVisible && m_owner != null && m_canvas != null)
            {
                var viewArea = m_owner.ViewArea;

                Point? topLeft = CoordinateToLogical(viewArea.TopLeft);
                Point? bottomRight = CoordinateToLogical(viewArea.BottomRight);

                if (topLeft != null && bottomRight != null)
                {
                    var point = topLeft.Value;

                    // Logical coordinates run from 0 to 1, so multiplying by the canvas size gives
                    // canvas pixels. For example, 0.25 on a 150-pixel canvas gives a left edge at
                    // 37.5.
                    var left = Math.Max(0, (point.X * m_canvas.ActualWidth));
                    var top = Math.Max(0, (point.Y * m_canvas.ActualHeight));

                    // This is the logical extent of the view. For example, 0.2 to 0.7 gives 0.5,
                    // or 75 pixels on a 150-pixel canvas.
                    var width = bottomRight.Value.X - topLeft.Value.X;
                    var height = bottomRight.Value.Y - topLeft.Value.Y;

                    var trueWidth = Math.Max(0, width * m_canvas.ActualWidth);
                    var trueHeight = Math.Max(0, height * m_canvas.ActualHeight);

                    Canvas.SetLeft(m_rectangle, left);
                    Canvas.SetTop(m_rectangle, top);

                    m_rectangle.Width = trueWidth;
                    m_rectangle.Height = trueHeight;

                    // The cut-out is inset by one pixel on each side so the darkening path stops
                    // inside the 1-pixel white stroke rather than under it. Width and height are
                    // floored at zero so a view smaller than 2 pixels never yields a negative Rect
                    // size, which Rect would reject.
                    m_rectangleGeometry.Rect = new Rect(left + 1, top + 1, Math.Max(0, trueWidth - 2), Math.Max(0, trueHeight - 2));
                }
            }
            else
            {
                // When the mini-map is hidden or not ready, the hole equals the whole area, so the
                // Exclude geometry is empty and nothing is darkened.
                m_rectangleGeometry.Rect = m_wholeRectangleGeometry.Rect;
            }
        }

        /// <summary>
        /// Checks if the whole map can be seen in view area
        /// </summary>
        private void CheckMapFullyInsideViewArea()
        {
            // This assumes Initialize has been called. m_workspace and m_owner are dereferenced
            // here without a null check.
            var mapEntity = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);

            var viewArea = m_owner.ViewArea;

            // Check if we have a real map
            if (m_mapEngine != null && mapEntity != null && mapEntity.IsMapImage)
            {
                var topLeft = CoordinateToLogical(viewArea.TopLeft);
                var bottomRight = CoordinateToLogical(viewArea.BottomRight);

                if (bottomRight != null && topLeft != null)
                {
                    // Rect built from two corners spans both points in either order. Both logical
                    // points are already clamped to 0..1, so the rectangle holds the whole map
                    // only when the view runs from (0,0) to (1,1) or past it. For example,
                    // (0,0)-(1,1) contains fullMapRect, but (0.1,0)-(1,1) does not.
                    var visibleMapArea = new Rect(bottomRight.Value, topLeft.Value);
                    var fullMapRect = new Rect(0.0, 0.0, 1.0, 1.0);

                    IsMapFullyVisible = visibleMapArea.Contains(fullMapRect);
                }
                else
                {
                    // If either corner cannot be converted, the map counts as fully visible, which
                    // hides the mini-map until a real position can be computed.
                    IsMapFullyVisible = true;
                }
            }
        }

        /// <summary>
        /// Convert a coordinate on the map to a logical point on the whole map. Logical point are points from (0,0) to (1,1) with (0,0) being top left
        /// and (1,1) bottom right. This is a logical point independently of the size of the map. Back in pixel, this is equivalent to a point on the
        /// thumbnail image of this map at its min zoom and has nothing to see with the dimension of the canvas.
        /// </summary>
        /// <param name="coordinate">Coordinate to convert to logical</param>
        /// <returns>Logical point on the whole map equivalent to that coordinate. Null if we cannot calculate a logical point for that coordinate</returns>
        private Point? CoordinateToLogical(Coordinate coordinate)
        {
            // The conversion goes from coordinate to the engine's pixel, then to logical. It
            // returns null until a map engine has been loaded.
            Point? pixel = m_mapEngine?.CoordinateToPixel(coordinate);

            if (pixel != null)
            {
                var currentPos = m_mapEngine.PixelToLogical(pixel.Value);

                // Points are clamped so a view extending beyond the map edge maps onto the border
                // of the thumbnail.
                return RestrictLogicalPoint(currentPos);
            }

            return null;
        }

        private Coordinate? LogicalToCoordinate(Point logical)
        {
            var restrictedPoint = RestrictLogicalPoint(logical);
            Point? pixel = m_mapEngine?.LogicalToPixel(restrictedPoint);

            if (pixel != null)
            {
                return m_mapEngine.PixelToCoordinate(pixel.Value);
            }

            return null;
        }

        /// <summary>
        /// Converts from position on canvas to a point on the whole map. That's the opposite
        /// inverse of the CoordinateToLogical.
        /// </summary>
        /// <param name="position">Position on the canvas that was clicked</param>
        /// <returns>The logical point on the whole map. Everything set between 0 and 1</returns>
        private Point PositionToLogical(Point position)
        {
            if (m_canvas != null)
            {
                // Logical values come from dividing by the canvas size. Before layout, ActualWidth
                // is 0, and the division yields infinity or NaN; RestrictLogicalPoint clamps
                // infinity, but NaN passes through Math.Max and Math.Min unchanged.
                return new Point(position.X / m_canvas.ActualWidth, position.Y / m_canvas.ActualHeight);
            }
            else
            {
                return position;
            }
        }

        /// <summary>
        /// Creates a first zoom level image of a specified map.
        /// Because we need 500x500, we request 4 tiles of 256x256 at zoom level 1 and we stitch and
        /// cut the resulting image.
        /// </summary>
        /// <param name="map">The map entity to request</param>
        /// <returns>Returns a 500x500 (min zoom) bitmap of the map</returns>
        private Bitmap CreateFirstZoomLevelImage(IBOMap map)
        {
            // GMAP.NET doesn't initialize the image proxy by default so we need to call this to
            // fetch it and not have a Null reference
            GMapImageProxy.Enable();

            // A provider is created per image and kept in m_provider, which GetImageFromTile
            // reads. It must be assigned before any tile is requested.
            m_provider = new TilesMapProvider("Maps", m_workspace.Proxy, map, false, 1.0, 1);

            // Top Left
            Bitmap tile00 = GetImageFromTile(0, 0);

            // Top Right
            Bitmap tile10 = GetImageFromTile(1, 0);

            // Bottom left
            Bitmap tile01 = GetImageFromTile(0, 1);

            // Bottom right
            Bitmap tile11 = GetImageFromTile(1, 1);

            var w00 = tile00.Width;
            var w10 = tile10.Width;
            var w01 = tile01.Width;

            var h00 = tile00.Height;
            var h01 = tile01.Height;

            // Final image is twice the size (256x256 -> 512x512) + squash
            // That's what the minimum zoom level gives us
            var bmp = new Bitmap(w00 + w10, h00 + h01);

            using (System.Drawing.Graphics canvas = System.Drawing.Graphics.FromImage(bmp))
            {
                canvas.DrawImage(tile00, 0, 0);
                canvas.DrawImage(tile10, w00, 0);
                canvas.DrawImage(tile01, 0, h00);
                canvas.DrawImage(tile11, w01, h00);
            }

            // The tiles are only needed for drawing and are released once copied into bmp. The
            // caller owns and disposes the returned bitmap.
            tile00.Dispose();
            tile10.Dispose();
            tile01.Dispose();
            tile11.Dispose();

            return bmp;
        }

        /// <summary>
        /// Re-evaluates visibility of btn and map
        ///
        /// minimap visibility values:
        /// C : canvas
        /// ?: visibility unknown
        /// M : visible and covers the whole map
        /// S : visible and smaller than the whole map
        ///
        ///                   | opened dirty | opened senselayout | opened no map | closed dirty | closed senselayout | closed no map
        /// ------------------+--------------+--------------------+---------------+--------------+--------------------+--------------
        /// dirty             | CMS          |                    |               |              |                    |
        /// senselayout       |              | CMS                |               |              |                    |
        /// no map            |              |                    | C??           |              |                    |
        /// toosmall          |              |                    |               | C??          | C??                | C??
        /// hovering on mimap | CMS          | CMS                | C??           | C??          | C??                | C??
        /// SAVE (dirty)      | CSS          |                    |               |              |                    |
        /// entering pin mode |              |                    | C??           |              |                    |
        /// </summary>
        private void EvaluateVisibility()
        {
            // The mini-map shows only when the owner enables it, the map is an image map, the
            // owner is at least MinMapSize on both sides, and the map is not already fully in
            // view.
            if (m_owner?.IsMiniMapEnabled == true && IsMapSupported)
            {
                IsMiniMapVisible = !IsMapTooSmall && !IsMapFullyVisible;
            }
            else
            {
                IsMiniMapVisible = false;
            }
        }

        /// <summary>
        /// Create a bitmap from a single tile (x, y, zoom level = 1)
        /// </summary>
        /// <param name="x">Horizontal displacement of the tile</param>
        /// <param name="y">Vertical displacement of the tile (reversed: start at top)</param>
        /// <returns>A bitmap of that tile</returns>
        private Bitmap GetImageFromTile(int x, int y)
        {
            GPoint pos = new GPoint(x, y);
            const int zoom = 1;
            // All tiles come from zoom level 1, the level at which the four tiles (0..1, 0..1)
            // cover the whole map.
            return new Bitmap(m_provider.GetTileImage(pos, zoom).Data);
        }

        /// <summary>
        /// Restrict a logical point to 0 - 1
        /// </summary>
        /// <param name="logicalPoint">Logical point in one axis</param>
        /// <returns>The restricted value (if already in bounds, the same)</returns>
        private Point RestrictLogicalPoint(Point logicalPoint)
        {
            var topNBottomRestricted = Math.Min(1, Math.Max(0, logicalPoint.X));
            var leftNRightRestricted = Math.Min(1, Math.Max(0, logicalPoint.Y));

            return new Point(topNBottomRestricted, leftNRightRestricted);
        }

        /// <summary>
        /// Restrict position relative to map center with pixel values
        /// </summary>
        /// <param name="pixelPosition">Pixel position to center the map to</param>
        private void SetMapCenter(Point pixelPosition)
        {
            if (m_owner == null)
            {
                return;
            }

            // Restrict position in the move section bounds
            var positionRestrictedToBounds = RestrictCenterPositionInBounds(pixelPosition);

            // The pixel position is turned into a logical point, then into a map coordinate.
            // LogicalToCoordinate clamps to 0..1 again, so the result always lies on the map.
            var logicalPoint = PositionToLogical(positionRestrictedToBounds);
            var newCenterCoordinate = LogicalToCoordinate(logicalPoint);

            if (newCenterCoordinate != null)
            {
                m_owner.CenterPoint = newCenterCoordinate.Value;
            }
        }

        /// <summary>
        /// Restrict the current point position so that the bounds of the movable section stays restricted in X and Y
        /// </summary>
        /// <param name="center">Center</param>
        /// <returns>Correct logical point to give as CenterPoint to the map</returns>
        private Point RestrictCenterPositionInBounds(Point center)
        {
            // The center is shifted so the whole view rectangle stays on the canvas. For example,
            // on a 150-pixel canvas with a 40-pixel-wide rectangle, a center X of 10 becomes 20,
            // and a center X of 145 becomes 130.
            if (m_rectangle == null || m_canvas == null)
            {
                return center;
            }

            // Bounding section's height and width are equal and so can be used separately
            var halfSection = m_rectangle.Height / 2.0;
            var halfSectionWidth = m_rectangle.Width / 2.0;

            var bottomBound = center.Y - halfSection;
            var leftBound = center.X - halfSectionWidth;

            var topBound = center.Y + halfSection;
            var rightBound = center.X + halfSectionWidth;

            var restrictedMovementX = 0.0;
            var restrictedMovementY = 0.0;

            // Only one side per axis is corrected. If the rectangle is larger than the canvas, the
            // low edge wins and the rectangle overhangs on the other side.
            if (bottomBound < 0)
            {
                restrictedMovementY = -bottomBound;
            }
            else if (topBound > m_canvas.ActualHeight)
            {
                restrictedMovementY = m_canvas.ActualHeight - topBound;
            }

            if (leftBound < 0)
            {
                restrictedMovementX = -leftBound;
            }
            else if (rightBound > m_canvas.ActualWidth)
            {
                restrictedMovementX = m_canvas.ActualWidth - rightBound;
            }

            return new Point(center.X + restrictedMovementX, center.Y + restrictedMovementY);
        }

        private void SubscribeMiniMapOwner()
        {
            if (m_owner != null)
            {
                m_owner.MapEngineLoaded += OnMapEngineLoaded;
                m_owner.ViewChanged += OnViewAreaChanged;
                m_owner.SizeChanged += OnOwnerSizeChanged;
            }
        }

        private void UnsubscribeMiniMapOwner()
        {
            if (m_owner != null)
            {
                m_owner.MapEngineLoaded -= OnMapEngineLoaded;
                m_owner.ViewChanged -= OnViewAreaChanged;
                m_owner.SizeChanged -= OnOwnerSizeChanged;
            }
        }

        /// <summary>
        /// Updates the mini-map with most up to date map information
        /// </summary>
        private void UpdateMiniMap()
        {
            // An empty id marks the map as unsupported and clears MapImage.
            if (m_mapId != Guid.Empty)
            {
                var mapEntity = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
                if (mapEntity != null && mapEntity.IsMapImage)
                {
                    IsMapSupported = true;

                    try
                    {
                        // Any failure while fetching tiles or building the image marks the map as
                        // unsupported, which hides the mini-map instead of propagating the error.
                        var bitmap = CreateFirstZoomLevelImage(mapEntity);
                        MapImage = bitmap.ToBitmapSource();
                        bitmap.Dispose();

                        UpdateMiniMapBackground(mapEntity);
                    }
                    catch (Exception ex)
                    {
                        m_logger.TraceDebug("Failed to create mini-map: " + ex.Message);
                        IsMapSupported = false;
                    }
                }
                else
                {
                    IsMapSupported = false;
                }
            }
            else
            {
                IsMapSupported = false;
                MapImage = null;
            }
        }

        private void UpdateMiniMapBackground(IBOMap mapEntity)
        {
            var newColor = ColorExtensions.FromArgb((int)mapEntity.BackgroundColor);
            // The brush is replaced only on a real color change, to avoid needless property
            // notifications and re-renders.
            if (MapBackgroundColor == null || MapBackgroundColor.Color != newColor)
            {
                MapBackgroundColor = new SolidColorBrush(newColor);
            }
        }

        private void UpdatePreviewRectangleShadowSize()
        {
            // The full-area rectangle tracks the canvas size. It must be refreshed on every size
            // change, or the shadow would not cover the canvas.
            m_wholeRectangleGeometry.Rect = new Rect(0, 0, m_canvas.ActualWidth, m_canvas.ActualHeight);
        }
    }
}
