// Stand-in for the host's Lantedor.Mapping.MapControl; the host is not shipped.
using Lantedor.Mapping.Interface;

namespace Lantedor.Mapping
{
    public partial class MapControl
    {
        public LatLngRectangle ViewArea { get; set; }
    }
}
