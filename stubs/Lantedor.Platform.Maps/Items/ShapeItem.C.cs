// Stand-in for the map module's own Lantedor.Platform.Maps.Items.ShapeItem, which was not shipped with the part.
using System.Linq;
using Lantedor.Mapping.Interface;

namespace Lantedor.Platform.Maps.Items
{
    public abstract partial class ShapeItem
    {
        /// <summary>
        /// The geographic area the rotated shape covers; empty without a map engine.
        /// </summary>
        public LatLngRectangle GetRotatedGeoBounds()
        {
            if (MapEngine == null)
            {
                return LatLngRectangle.Empty;
            }

            var corners = GetRotatedBounds().Select(MapEngine.PixelToCoordinate).ToList();
            return new LatLngRectangle(corners.Max(c => c.Latitude), corners.Min(c => c.Longitude), corners.Min(c => c.Latitude), corners.Max(c => c.Longitude));
        }
    }
}
