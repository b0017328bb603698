// Stand-in for SharpKml (not served here): one KML coordinate, latitude and longitude in degrees.
namespace SharpKml.Base
{
    public sealed class Vector
    {
        public Vector(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
