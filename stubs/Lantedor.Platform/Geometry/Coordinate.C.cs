// Stand-in for the host's Lantedor.Geometry.Coordinate; the host is not shipped.
namespace Lantedor.Geometry
{
    public partial struct Coordinate
    {
        public static bool operator ==(Coordinate left, Coordinate right) => left.Latitude == right.Latitude && left.Longitude == right.Longitude;

        public static bool operator !=(Coordinate left, Coordinate right) => !(left == right);

        public override bool Equals(object obj) => obj is Coordinate other && this == other;

        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
    }
}
