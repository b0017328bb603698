// Stand-in for the host's Lantedor.Mapping.Interface.LatLngRectangle; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial struct LatLngRectangle
    {
        /// <summary>Whether the two areas overlap (touching edges count).</summary>
        public bool IntersectWith(LatLngRectangle other)
        {
            return other.TopLeft.Longitude <= BottomRight.Longitude && other.BottomRight.Longitude >= TopLeft.Longitude
                && other.BottomRight.Latitude <= TopLeft.Latitude && other.TopLeft.Latitude >= BottomRight.Latitude;
        }
    }
}
