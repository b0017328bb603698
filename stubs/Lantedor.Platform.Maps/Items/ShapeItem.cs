// Stand-in for the map module's own Lantedor.Platform.Maps.Items.ShapeItem, which was not shipped with the part.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using Lantedor.Mapping.Interface;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// Base of the map items drawn as a shape (polygon, rectangle, line).
    /// </summary>
    public abstract class ShapeItem : EntityMapItem
    {
        protected ShapeItem(IMapObject mapObject, Shape shape)
            : base(mapObject)
        {
            Shape = shape;
        }

        public Shape Shape { get; }

        public virtual bool ShowNotificationOnMouseOver => false;

        public List<Point> Points { get; set; } = new List<Point>();

        public bool IsPolyline { get; protected set; }

        public bool IsAlarmShape { get; protected set; }

        public bool IsAssociatedToAnAlarm { get; protected set; }

        public int CurrentlyAssociatedAlarmInstanceId { get; protected set; }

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
