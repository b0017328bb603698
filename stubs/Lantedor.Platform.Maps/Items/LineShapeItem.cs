// Stand-in for the map module's own Lantedor.Platform.Maps.Items.LineShapeItem, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a line drawn on a map.
    /// </summary>
    public class LineShapeItem : ShapeItem
    {
        public LineShapeItem(MOLine mapObject)
            : base(mapObject, new System.Windows.Shapes.Polyline())
        {
        }

        public override Guid Type => EntityTypeId.Line;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
