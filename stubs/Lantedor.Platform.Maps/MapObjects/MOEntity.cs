// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOEntity, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Base of the map objects that show an entity.
    /// </summary>
    public abstract class MOEntity : MapObject
    {
        /// <summary>
        /// The serialized data of an entity map object.
        /// </summary>
        public class EntitySerializedData : SerializedData
        {
            public EntitySerializedData()
            {
            }

            public EntitySerializedData(MapObject mapObject)
                : base(mapObject)
            {
            }
        }
    }
}
