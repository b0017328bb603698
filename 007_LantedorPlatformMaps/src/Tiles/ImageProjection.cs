using GMap.NET;
using GMap.NET.Projections;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Projection used to transform an image into a XY flat projection system.
    /// </summary>
    public sealed class ImageProjection : PureProjection
    {
        /// <summary>
        /// Image coordinates use pixels at the maximum zoom, centred on the origin, in place of
        /// degrees.
        /// </summary>
        readonly GSize m_totalSize;                         // Image size at zoom level zero
        readonly GSize m_halfTotalSize;

        /// <summary>
        /// Gets the axis.
        /// </summary>
        public override double Axis
        {
            get { return 0; }
        }
        /// <summary>
        /// Gets the bounds.
        /// </summary>
        public override RectLatLng Bounds
        {
            // The top-left corner is (half height, minus half width); for example a 1024 by 1024
            // total gives a top of 512, a left of -512 and a size of 1024.
            get { return new RectLatLng(m_halfTotalSize.Height, -1 * m_halfTotalSize.Width, m_totalSize.Width, m_totalSize.Height); }
        }
        /// <summary>
        /// Gets the flattening.
        /// </summary>
        public override double Flattening
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the size of the tile.
        /// </summary>
        public override GSize TileSize
        {
            get { return new GSize(256, 256); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProjection" /> class.
        /// </summary>
        /// <param name="maxZoom">The maximum zoom.</param>
        public ImageProjection(int maxZoom)
        {
            // GetTileMatrixSizePixel is taken from the base class and depends on TileSize and
            // GetTileMatrixMaxXY; maxZoom 2 with 256-pixel tiles gives 1024.
            m_totalSize = GetTileMatrixSizePixel(maxZoom);
            m_halfTotalSize = new GSize(m_totalSize.Width / 2, m_totalSize.Height / 2);

        }
        /// <summary>
        /// Converts latitude and longitude to pixel.
        /// </summary>
        /// <param name="lat">The lat.</param>
        /// <param name="lng">The long.</param>
        /// <param name="zoom">The zoom.</param>
        /// <returns> A GPoint instance representing the converted latitude and longitude to pixels</returns>
        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            GPoint point = GPoint.Empty;
            GSize actualImageSize = GetTileMatrixSizePixel(zoom);

            // Calculation at actual zoom level
            point.X = (long)((lng + m_halfTotalSize.Width) / (m_totalSize.Width / (double)actualImageSize.Width));
            // Y is flipped so that latitude grows upward while pixel rows grow downward; lat 512
            // maps to pixel 0.
            point.Y = -1 * (long)((lat - m_halfTotalSize.Height) / (m_totalSize.Height / (double)actualImageSize.Height));

            return point;
        }

        /// <summary>
        /// Converts pixel to latitude and longitude.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="zoom">The zoom.</param>
        /// <returns> A PointLatLng instance representing the converted pixels to latitude and longitude</returns>
        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            PointLatLng point = PointLatLng.Empty;
            GSize actualImageSize = GetTileMatrixSizePixel(zoom);

            // Calculation at actual zoom level
            point.Lat = -1 * ((double)y * m_totalSize.Height / actualImageSize.Height) + m_halfTotalSize.Height;
            // Inverse of FromLatLngToPixel; at zoom 0 with a total of 1024, pixel x 128 means 128
            // times 4 minus 512, which is 0.
            point.Lng = ((double)x * m_totalSize.Width / actualImageSize.Width) - m_halfTotalSize.Width;

            return point;
        }

        public override GSize GetTileMatrixMaxXY(int zoom)
        {
            // Square tile grid of 2 to the power zoom per side; zoom must stay below 31 for the
            // int shift.
            long xy = (1 << zoom);
            return new GSize(xy - 1, xy - 1);
        }

        public override GSize GetTileMatrixMinXY(int zoom)
        {
            return new GSize(0, 0);
        }
    }
}
