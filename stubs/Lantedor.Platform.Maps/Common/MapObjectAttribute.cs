// Stand-in for the map module's own Lantedor.Platform.Maps.Common.MapObjectAttribute, which was not shipped with the part.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    /// Registers a map object class: its type id, the entity type it shows and its serialized data type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapObjectAttribute : Attribute
    {
        public MapObjectAttribute(string typeId, Type serializer)
            : this(typeId, EntityType.None, 0, serializer)
        {
        }

        public MapObjectAttribute(string typeId, EntityType entityType, Type serializer)
            : this(typeId, entityType, 0, serializer)
        {
        }

        public MapObjectAttribute(string typeId, EntityType entityType, int subType, Type serializer)
        {
            TypeId = new Guid(typeId);
            EntityType = entityType;
            SubType = subType;
            Serializer = serializer;
        }

        public new Guid TypeId { get; }

        public EntityType EntityType { get; }

        public int SubType { get; }

        public Type Serializer { get; }
    }
}
