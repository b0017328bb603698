// Stand-in for the map module's own Lantedor.Platform.Maps.Items.Camera, which was not shipped with the part.
using System;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// The view of a camera and its field of view on a map.
    /// </summary>
    public class Camera : EntityMapItem
    {
        public Camera(MOCamera mapObject)
            : base(mapObject)
        {
        }

        public override Guid Type => EntityTypeId.Camera;

        protected override IMapObject CreateMapObject()
        {
            return MapObject;
        }
    }
}
