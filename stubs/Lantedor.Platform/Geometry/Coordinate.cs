// Stand-in for the host's Lantedor.Geometry.Coordinate; the host is not shipped.
namespace Lantedor.Geometry
{
    public partial struct Coordinate
    {
        public static readonly Coordinate Empty = new Coordinate();

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
