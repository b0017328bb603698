// Stand-in for the map module's own Lantedor.Platform.Maps.Items.MobileUser, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a mobile user on a map.
    /// </summary>
    public class MobileUser : EntityMapItem
    {
        public MobileUser(MOMobileUser mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => EntityTypeId.MobileUser;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
