// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Area, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of an area drawn on a map.
    /// </summary>
    public class Area : ShapedEntityItem
    {
        public Area(MOArea mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => EntityTypeId.Area;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
