// Stand-in for the map module's own Lantedor.Platform.Maps.MapObjects.MOFieldOfViewEntity, which was not shipped with the part.
namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Base of the map objects that show an entity with a field of view (a camera).
    /// </summary>
    public abstract class MOFieldOfViewEntity : MOEntity
    {
        /// <summary>
        /// The serialized data of a field-of-view entity map object.
        /// </summary>
        public class FieldOfViewEntitySerializedData : EntitySerializedData
        {
            public FieldOfViewEntitySerializedData()
            {
            }

            public FieldOfViewEntitySerializedData(MapObject mapObject)
                : base(mapObject)
            {
            }
        }

        public bool ShowFieldOfView { get; set; }
    }
}
