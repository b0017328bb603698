// Stand-in for the host's Lantedor.Mapping.Interface.LatLngRectangle; the host is not shipped.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Geometry;

namespace Lantedor.Mapping.Interface
{
    public partial struct LatLngRectangle
    {
        /// <summary>The smallest area that holds all the coordinates.</summary>
        public LatLngRectangle(IEnumerable<Coordinate> coordinates)
            : this(coordinates.Max(c => c.Latitude), coordinates.Min(c => c.Longitude), coordinates.Min(c => c.Latitude), coordinates.Max(c => c.Longitude))
        {
        }
    }
}
