// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Alarm, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of an alarm on a map.
    /// </summary>
    public class Alarm : EntityMapItem
    {
        public Alarm(MOAlarm mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => EntityTypeId.Alarm;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
