// Stand-in for GMap.NET (not served here): the base of a map projection, converting between
// latitude/longitude and pixels of the tile matrix at a zoom level.
using System;

namespace GMap.NET
{
    public abstract class PureProjection
    {
        /// <summary>Size of one tile in pixels.</summary>
        public abstract GSize TileSize { get; }

        /// <summary>Semi-major axis of the ellipsoid, in metres.</summary>
        public abstract double Axis { get; }

        public abstract double Flattening { get; }

        /// <summary>The area the projection covers.</summary>
        public abstract RectLatLng Bounds { get; }

        public abstract GPoint FromLatLngToPixel(double lat, double lng, int zoom);

        public abstract PointLatLng FromPixelToLatLng(long x, long y, int zoom);

        /// <summary>Index of the first tile on each axis at the zoom level.</summary>
        public abstract GSize GetTileMatrixMinXY(int zoom);

        /// <summary>Index of the last tile on each axis at the zoom level.</summary>
        public abstract GSize GetTileMatrixMaxXY(int zoom);

        public PointLatLng FromPixelToLatLng(GPoint pixel, int zoom)
        {
            return FromPixelToLatLng(pixel.X, pixel.Y, zoom);
        }

        /// <summary>Pixel of the top-left corner of a tile.</summary>
        public GPoint FromTileXYToPixel(GPoint tile)
        {
            return new GPoint(tile.X * TileSize.Width, tile.Y * TileSize.Height);
        }

        /// <summary>Size in pixels of the whole tile matrix at the zoom level.</summary>
        public GSize GetTileMatrixSizePixel(int zoom)
        {
            GSize min = GetTileMatrixMinXY(zoom);
            GSize max = GetTileMatrixMaxXY(zoom);
            return new GSize((max.Width - min.Width + 1) * TileSize.Width, (max.Height - min.Height + 1) * TileSize.Height);
        }

        protected static double Clip(double value, double minValue, double maxValue)
        {
            return Math.Min(Math.Max(value, minValue), maxValue);
        }
    }
}
