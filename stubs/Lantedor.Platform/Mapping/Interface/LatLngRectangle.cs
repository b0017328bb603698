// Stand-in for the host's Lantedor.Mapping.Interface.LatLngRectangle; the host is not shipped.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// A geographic area between a top-left and a bottom-right coordinate.
    /// </summary>
    public struct LatLngRectangle
    {
        public static readonly LatLngRectangle Empty = new LatLngRectangle();

        public LatLngRectangle(Coordinate topLeft, Coordinate bottomRight)
        {
            TopLeft = topLeft;
            BottomRight = bottomRight;
        }

        public LatLngRectangle(double top, double left, double bottom, double right)
            : this(new Coordinate(top, left), new Coordinate(bottom, right))
        {
        }

        public Coordinate TopLeft { get; }

        public Coordinate BottomRight { get; }

        /// <summary>Whether the two areas overlap (touching edges count).</summary>
        public bool IntersectWith(LatLngRectangle other)
        {
            return other.TopLeft.Longitude <= BottomRight.Longitude && other.BottomRight.Longitude >= TopLeft.Longitude
                && other.BottomRight.Latitude <= TopLeft.Latitude && other.TopLeft.Latitude >= BottomRight.Latitude;
        }

        /// <summary>
        /// The area of that size, in degrees, around the center.
        /// </summary>
        public LatLngRectangle(Coordinate center, double width, double height)
            : this(center.Latitude + (height / 2), center.Longitude - (width / 2), center.Latitude - (height / 2), center.Longitude + (width / 2))
        {
        }

        public Coordinate Center => new Coordinate((TopLeft.Latitude + BottomRight.Latitude) / 2, (TopLeft.Longitude + BottomRight.Longitude) / 2);

        public bool Contains(double latitude, double longitude)
        {
            return latitude <= TopLeft.Latitude && latitude >= BottomRight.Latitude && longitude >= TopLeft.Longitude && longitude <= BottomRight.Longitude;
        }

        public static bool operator ==(LatLngRectangle left, LatLngRectangle right) => left.Equals(right);

        public static bool operator !=(LatLngRectangle left, LatLngRectangle right) => !left.Equals(right);

        public override bool Equals(object obj) => obj is LatLngRectangle other && TopLeft.Equals(other.TopLeft) && BottomRight.Equals(other.BottomRight);

        public override int GetHashCode() => TopLeft.GetHashCode() ^ BottomRight.GetHashCode();

        /// <summary>The smallest area that holds all the coordinates.</summary>
        public LatLngRectangle(IEnumerable<Coordinate> coordinates)
            : this(coordinates.Max(c => c.Latitude), coordinates.Min(c => c.Longitude), coordinates.Min(c => c.Latitude), coordinates.Max(c => c.Longitude))
        {
        }
    }
}
