// Stand-in for the map module's own Lantedor.Platform.Maps.Items.EllipseShapeItem, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of an ellipse drawn on a map.
    /// </summary>
    public class EllipseShapeItem : ShapeItem
    {
        public EllipseShapeItem(MOEllipse mapObject)
            : base(mapObject, new System.Windows.Shapes.Ellipse())
        {
        }

        public override Guid Type => EntityTypeId.Ellipse;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
