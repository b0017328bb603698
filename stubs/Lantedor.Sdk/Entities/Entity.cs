// Stand-in for the SDK's Lantedor.Sdk.Entities.Entity, the base of every entity (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Entities
{
    public class Entity
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}
