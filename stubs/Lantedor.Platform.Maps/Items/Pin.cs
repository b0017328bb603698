// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Pin, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a pin placed on a map.
    /// </summary>
    public class Pin : MapItem
    {
        public Pin(MOPin mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => MapObject?.Type ?? EntityTypeId.Image;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
