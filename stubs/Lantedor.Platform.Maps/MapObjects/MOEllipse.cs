// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOEllipse, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Items;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Map object of an ellipse.
    /// </summary>
    public class MOEllipse : MOShape
    {
        public override Guid Type => EntityTypeId.Ellipse;

        public override IMapObjectView CreateView()
        {
            return new EllipseShapeItem(this);
        }
    }
}
