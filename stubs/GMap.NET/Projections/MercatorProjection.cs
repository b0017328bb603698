// Stand-in for GMap.NET (not served here): the spherical (web) Mercator projection of tile
// servers, 256-pixel tiles, 2^zoom tiles per side.
using System;

namespace GMap.NET.Projections
{
    public class MercatorProjection : PureProjection
    {
        public static readonly MercatorProjection Instance = new MercatorProjection();

        // Latitude at which the square Mercator world ends: atan(sinh(pi)) in degrees.
        const double MaxLatitude = 85.05112878;

        static readonly RectLatLng WorldBounds = new RectLatLng(MaxLatitude, -180, 360, 2 * MaxLatitude);

        public override GSize TileSize => new GSize(256, 256);

        public override double Axis => 6378137;

        public override double Flattening => 1.0 / 298.257223563;

        public override RectLatLng Bounds => WorldBounds;

        public override GPoint FromLatLngToPixel(double lat, double lng, int zoom)
        {
            lat = Clip(lat, Bounds.Bottom, Bounds.Lat);
            lng = Clip(lng, Bounds.Lng, Bounds.Right);

            double x = (lng + 180) / 360;
            double sinLat = Math.Sin(lat * Math.PI / 180);
            double y = 0.5 - Math.Log((1 + sinLat) / (1 - sinLat)) / (4 * Math.PI);

            GSize size = GetTileMatrixSizePixel(zoom);
            return new GPoint((long)Clip(x * size.Width + 0.5, 0, size.Width - 1), (long)Clip(y * size.Height + 0.5, 0, size.Height - 1));
        }

        public override PointLatLng FromPixelToLatLng(long x, long y, int zoom)
        {
            // Pixels up to the far edge are allowed, so that tile corners (as in bounding boxes)
            // convert exactly.
            GSize size = GetTileMatrixSizePixel(zoom);
            double xx = Clip(x, 0, size.Width) / size.Width - 0.5;
            double yy = 0.5 - Clip(y, 0, size.Height) / size.Height;

            return new PointLatLng(90 - 360 * Math.Atan(Math.Exp(-yy * 2 * Math.PI)) / Math.PI, 360 * xx);
        }

        public override GSize GetTileMatrixMinXY(int zoom)
        {
            return new GSize(0, 0);
        }

        public override GSize GetTileMatrixMaxXY(int zoom)
        {
            long xy = 1L << zoom;
            return new GSize(xy - 1, xy - 1);
        }
    }
}
