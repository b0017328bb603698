using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.IO;
using Lantedor.Mapping.Interface;
using Lantedor.Geometry;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common;
using Lantedor.Threading;
using XmlBusinessObjects = Lantedor.Synergis.Common.XmlBusinessObjects;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    /// <summary>
    /// Define the visual element for a <see cref="Lantedor.Platform.Interfaces.Maps.IMapObject"/> flagged as a <see cref="MapSymbol"/>
    /// </summary>
    public sealed class SymbolVisual : KmlVisual
    {
        // Variables
        private readonly MapSymbol m_symbol;
        private ImageSource m_imageSource;

        // Image cache
        private static readonly Dictionary<string, ImageSource> s_bufferHash;
        /// <summary>
        /// Maps an icon URI to its decoded image. A URI whose download failed maps to null. This
        /// map is emptied every minute; the content-hash cache is never emptied.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> s_bufferUri;
        private static readonly System.Threading.Timer s_uriCleanupTimer;
        /// <summary>
        /// One shared MD5 instance, used only while holding the s_bufferHash lock, so two threads
        /// never hash at the same time.
        /// </summary>
        private static readonly MD5 s_md5;
        private static readonly BitmapSource s_defaultImage;

        /// <summary>
        /// Geographic coordinate
        /// </summary>
        public Coordinate Coordinate { get; private set; }

        /// <summary>
        /// MapSymbol (related to IMapObject)
        /// </summary>
        public MapSymbol MapSymbol { get { return m_symbol; } }

        /// <summary>
        ///  Name of the visual element
        /// </summary>
        public string Name { get { return m_symbol == null ? string.Empty : m_symbol.Name; } }

        /// <summary>
        /// Description of the visual element
        /// </summary>
        public string Description { get { return m_symbol == null ? string.Empty : m_symbol.Description; } }
        
        /// <summary>
        /// Static constructor
        /// </summary>
        static SymbolVisual()
        {
            s_bufferHash = new Dictionary<string, ImageSource>();
            s_bufferUri = new Dictionary<string, ImageSource>();
            s_defaultImage = Sentinel.Resources.ImageProvider.GetImageSource(default(Sentinel.Common.Enumerations.Images.SmallImage));
            s_md5 = MD5.Create();
            // Frozen so that the one default image can be shared across threads and handed to
            // every visual.
            s_defaultImage.Freeze();
            // The first tick comes one minute after the type loads, then every minute. Each tick
            // empties the URI cache.
            s_uriCleanupTimer = new System.Threading.Timer(OnUriCleanupTimerTick, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="symbol">The <see cref="MapSymbol"/> to be displayed</param>
        /// <param name="mapObject">The Lantedor.Platform.Interfaces.Maps.IMapObject to be displayed</param>
        public SymbolVisual(MapSymbol symbol, IMapObject mapObject) : base(mapObject)
        {
            m_symbol = symbol;
            m_coordinate = new Coordinate(m_symbol.LatLng.Latitude, m_symbol.LatLng.Longitude);
        }

        /// <summary>
        /// Clear a cleanup timer that remove old images
        /// </summary>
        /// <param name="state">The state</param>
        private static void OnUriCleanupTimerTick(object state)
        {
            lock (s_bufferUri)
            {
                // This also drops the null entries left by failed downloads, so a failed icon URI
                // is tried again within about a minute.
                s_bufferUri.Clear();
            }
        }
        
        /// <summary>
        /// Updates the visibility of the visual element
        /// </summary>
        public override void ApplyVisibility()
        {
            // No need of any calculation when there is nothing to show
            RepositionVisual(null);
        }

        /// <summary>
        /// Measures on which spot the <see cref="Lantedor.Platform.Maps.Layers.Visual.SymbolVisual"/> should be rendered
        /// based on a <see cref="Lantedor.Mapping.Interface.IMapEngine"/>.This method is called for position and zoom change only
        /// </summary>
        /// <param name="mapEngine"></param>
        public override void MeasurePosition(IMapEngine mapEngine)
        {
            // Validate if symbol should be rendered in the view area
            Rect desiredPosition = Rect.Empty;
            if (mapEngine != null)
            {
                var coordinate = Location;
                if (mapEngine.IsPositionVisible(coordinate))
                {
                    var position = mapEngine.CoordinateToPixel(coordinate);
                    if (position.HasValue)
                    {
                        // Only the top-left of this fixed 16x16 rect is read later. An empty rect
                        // means the symbol is off screen or cannot be projected.
                        desiredPosition = new Rect(position.Value, new Size(16, 16));
                    }
                }
            }
            DesiredPosition = desiredPosition;
            // Marks the position as pending until RepositionVisual applies it.
            IsPositionValid = false;
        }

        /// <summary>
        /// Repositions the element on the <see cref="IMapEngine"/> (Without recalculating coordinate), not meant to be use outside Lantedor.Platform.Maps.Layers namespace.
        /// </summary>
        /// <param name="mapEngine">Reference to the <see cref="IMapEngine"/> on which the element is rendere</param>
        public override void RepositionVisual(IMapEngine mapEngine)
        {
            Rect desiredPosition = DesiredPosition;
            if (!desiredPosition.IsEmpty)
            {
                Visibility = Visibility.Visible;
                RenderVisual(new Point(desiredPosition.X, desiredPosition.Y), true);
                VisualOpacity = 1;
            }
            else
            {
                // The point is not used when isVisible is false. This call only clears the
                // drawing.
                RenderVisual(new Point(desiredPosition.X, desiredPosition.Y), false);
                Visibility = Visibility.Collapsed;
            }
            IsPositionValid = true;
        }

        /// <summary>
        /// Renders the <see cref="SymbolVisual"/>
        /// </summary>
        /// <param name="pt">Position to render <see cref="SymbolVisual"/></param>
        /// <param name="isVisible">When true, requests the image source</param>
        public void RenderVisual(Point pt, bool isVisible)
        {
            if (isVisible && m_mapEngine != null && Visibility == Visibility.Visible)
            {
                if (m_imageSource == null)
                {
                    // Any fetch already queued for this visual is dropped first, so at most one
                    // image request per visual waits in the pool.
                    DispatcherThreadPool.Default.ClearPendingTasks(this);
                    DispatcherThreadPool.Default.Enqueue(new Task(() =>
                    {
                            // Avoid to renew image source when the key is known
                            m_imageSource = GetImageSource(m_symbol.IconUri);
                            AsyncLowPriorityInternalRender();
                    }), this, DispatcherThreadPool.Priority.Low);
                }
                else
                {
                    AsyncLowPriorityInternalRender();
                }
            } 
            else
            {
                // Queued image fetches are cancelled so that an icon arriving late cannot redraw a
                // hidden symbol.
                DispatcherThreadPool.Default.ClearPendingTasks(this);

                // Opening and closing the context with nothing drawn clears what was rendered
                // before.
                using (RenderOpen())
                {
                    // Clears the rendered content
                }
            }
        }

        /// <summary>
        /// Invokes the dispatcher to render in a background thread
        /// </summary>
        private void AsyncLowPriorityInternalRender()
        {
            Dispatcher.BeginInvoke(new Action(InternalRender), System.Windows.Threading.DispatcherPriority.Render); ;
        }

        /// <summary>
        /// Renders the visual on the <see cref="IMapEngine"/>
        /// </summary>
        private void InternalRender()
        {
            // The pixel point is recomputed from the stored coordinate at draw time, so the point
            // passed to RenderVisual is not used for placement.
            var pt = m_mapEngine.CoordinateToPixel(m_coordinate);
            if (pt.HasValue && m_imageSource != null)
            {
                double width = m_imageSource.Width;
                double height = m_imageSource.Height;
                if (m_symbol.IconUri != null)
                {
                    // At scale 1 the image keeps its own size with no cap. Otherwise each side is
                    // capped at 32 and then scaled. For example, 64x48 at scale 0.5 gives 16x16.
                    if (!m_symbol.IconUri.Scale.Equals(1d))
                    {
                        width = Math.Min(width, 32d) * m_symbol.IconUri.Scale;
                        height = Math.Min(height, 32d) * m_symbol.IconUri.Scale;
                    }
                }

                using (DrawingContext drawingContext = RenderOpen())
                {
                    Rect rect = new Rect(GetXPos(pt.Value.X, width), GetYPos(pt.Value.Y, height), width, height);
                    drawingContext.DrawImage(m_imageSource, rect);
                }
            }
        }

        /// <summary>
        /// Gets the image source from the MapIcon object
        /// </summary>
        /// <param name="mapIcon">The <see cref="MapIcon"/></param>
        /// <returns>A <see cref="ImageSource"/> representing the icon</returns>
        public static ImageSource GetImageSource(MapIcon mapIcon)
        {
            // The default image is returned when the icon is null or not initialized, or when it
            // yields no bytes.
            ImageSource imageSource = s_defaultImage;
            try
            {
                if (mapIcon != null && mapIcon.IsInitialized())
                {
                    byte[] data;
                    if (mapIcon.IsUri)
                    {
                        // With uri, use the cached image when already downloaded
                        lock (s_bufferUri)
                        {
                            // A hit can be a null entry stored after a failed download. That null
                            // is returned as is until the cleanup timer clears it.
                            ImageSource cachedImage;
                            if (s_bufferUri.TryGetValue(mapIcon.IconUri, out cachedImage))
                            {
                                return cachedImage;
                            }
                        }

                        // The download runs outside the lock, so two callers may fetch the same
                        // URI at once. The ContainsKey check below keeps whichever entry is stored
                        // first.
                        using (var client = new WebClient())
                        {
                            data = client.DownloadData(mapIcon.IconUri);
                        }
                    }
                    else
                    {
                        // Embedded image
                        data = mapIcon.IconEmbedded;
                    }

                    if (data != null && data.Length > 0)
                    {
                        // Cache by content hash
                        lock (s_bufferHash)
                        {
                            // The key is the hash of the bytes, so the same image reached through
                            // different URIs, or embedded in several symbols, is decoded once and
                            // shares one bitmap.
                            string hash = Convert.ToBase64String(s_md5.ComputeHash(data));
                            if (!s_bufferHash.TryGetValue(hash, out imageSource))
                            {
                                var image = new BitmapImage();
                                image.BeginInit();
                                image.StreamSource = new MemoryStream(data);
                                image.EndInit();
                                // Freezing is required because the image is built on a pool thread
                                // and later drawn on the dispatcher thread.
                                image.Freeze();

                                imageSource = image;
                                s_bufferHash.Add(hash, imageSource);
                            }
                        }

                        // With uri
                        if (mapIcon.IsUri)
                        {
                            lock (s_bufferUri)
                            {
                                if (!s_bufferUri.ContainsKey(mapIcon.IconUri))
                                {
                                    s_bufferUri.Add(mapIcon.IconUri, imageSource);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                if (mapIcon != null && mapIcon.IsUri) // Prevent reload of undownloadable icon
                {
                    lock (s_bufferUri)
                    {
                        if (!s_bufferUri.ContainsKey(mapIcon.IconUri))
                        {
                            // The null entry stops every render from retrying the download until
                            // the next cleanup tick.
                            s_bufferUri.Add(mapIcon.IconUri, null);
                        }
                    }
                }
            }
            return imageSource;
        }
        
        /// <summary>
        /// Gets a new coordinate based on the MapSymbol latitude and longitude values
        /// </summary>
        /// <returns>Returns a <see cref="Coordinate"/> object</returns>
        private Coordinate GetCoordinate()
        {
            Coordinate = new Coordinate(m_symbol.LatLng.Latitude, m_symbol.LatLng.Longitude);
            return Coordinate;
        }

        /// <summary>
        /// Gets the X coordinate
        /// </summary>
        /// <param name="x">The x value</param>
        /// <param name="width">The width</param>
        /// <returns>The new x position taking into account hotspots for x</returns>
        private double GetXPos(double x, double width)
        {
            double result = x;
            if (m_symbol.IconUri != null)
            {
                // The hotspot is scaled along with the icon. For example, a 10-pixel hotspot at
                // scale 2 moves the icon 20 pixels left.
                var hotSpotX = m_symbol.IconUri.HotSpotX * m_symbol.IconUri.Scale;
                switch (m_symbol.IconUri.HotSpotXUnits)
                {
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Pixels:
                        result -= hotSpotX;
                        break;
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Fraction:
                        // Fraction of the drawn width. For example, hotspot 0.5 at scale 1 on a
                        // 32-wide icon gives x - 16, which centres the icon on the point.
                        result -= hotSpotX * width;
                        break;
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Inches:
                        // Here the offset is taken from the right edge: x - width + hotspot.
                        result = result - width + hotSpotX;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the Y coordinate
        /// </summary>
        /// <param name="y">The y value</param>
        /// <param name="height">The height</param>
        /// <returns>The new y position taking into account hotspots for y</returns>
        private double GetYPos(double y, double height)
        {
            double result = y;
            if (m_symbol.IconUri != null)
            {
                var hotSpotY = m_symbol.IconUri.HotSpotY * m_symbol.IconUri.Scale;

                switch (m_symbol.IconUri.HotSpotYUnits)
                {
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Pixels:
                        // The Y hotspot is counted up from the bottom edge. For example, height 32
                        // and hotspot 4 give y - 28, so the point sits 4 pixels above the icon's
                        // bottom.
                        result = result - height + hotSpotY;
                        break;
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Fraction:
                        // Fraction 0 puts the icon's bottom on the point. Fraction 1 puts its top
                        // there.
                        result = result - height + hotSpotY * height;
                        break;
                    case XmlBusinessObjects.ExternalSystem.HotSpotUnits.Inches:
                        result -= hotSpotY;
                        break;
                }
            }
            return result;
        }
    }
}
