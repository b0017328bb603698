// Stand-in for the host's Lantedor.Mapping.Interface.LatLngRectangle; the host is not shipped.
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    public partial struct LatLngRectangle
    {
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
    }
}
