// Stand-in for GMap.NET (not served here): a geographic rectangle given by its top-left corner
// (latitude, longitude) and its width in longitude and height in latitude.
namespace GMap.NET
{
    public struct RectLatLng
    {
        public RectLatLng(double lat, double lng, double widthLng, double heightLat)
        {
            Lat = lat;
            Lng = lng;
            WidthLng = widthLng;
            HeightLat = heightLat;
        }

        /// <summary>Latitude of the top edge.</summary>
        public double Lat { get; }

        /// <summary>Longitude of the left edge.</summary>
        public double Lng { get; }

        public double WidthLng { get; }

        public double HeightLat { get; }

        public double Right => Lng + WidthLng;

        public double Bottom => Lat - HeightLat;
    }
}
