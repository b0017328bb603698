// Stand-in for the map module's own Lantedor.Platform.Maps.Items.CustomEvent, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a custom event placed on a map.
    /// </summary>
    public class CustomEvent : MapItem
    {
        public CustomEvent(MOCustomEvent mapObject)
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
