// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOShapedEntity, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Base of the map objects that show an entity as a shape (an area).
    /// </summary>
    public abstract class MOShapedEntity : MOEntity
    {
        /// <summary>
        /// The serialized data of a shaped entity map object.
        /// </summary>
        public class ShapedEntitySerializedData : EntitySerializedData
        {
            public ShapedEntitySerializedData()
            {
            }

            public ShapedEntitySerializedData(MapObject mapObject)
                : base(mapObject)
            {
            }
        }
    }
}
