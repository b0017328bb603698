// Stand-in for the host's Lantedor.Geometry.Coordinate; the host is not shipped.
namespace Lantedor.Geometry
{
    public struct Coordinate
    {
        public static readonly Coordinate Empty = new Coordinate();

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public static bool operator ==(Coordinate left, Coordinate right) => left.Latitude == right.Latitude && left.Longitude == right.Longitude;

        public static bool operator !=(Coordinate left, Coordinate right) => !(left == right);

        public override bool Equals(object obj) => obj is Coordinate other && this == other;

        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();
    }
}
