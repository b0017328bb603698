// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Reader, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a reader on a map.
    /// </summary>
    public class Reader : EntityMapItem
    {
        public Reader(MOReader mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => EntityTypeId.Reader;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
