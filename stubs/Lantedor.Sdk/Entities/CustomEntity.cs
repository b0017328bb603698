// Stand-in for the SDK's Lantedor.Sdk.Entities.CustomEntity, an entity of a plug-in's registered type (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Entities
{
    public class CustomEntity : Entity
    {
        /// <summary>The TypeId of the registered custom entity type the entity is of.</summary>
        public Guid CustomEntityType { get; set; }

        /// <summary>The entity's stored settings text.</summary>
        public string Xml { get; set; }
    }
}
