// Stand-in for the SDK's registered custom event (name and id) (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Entities.CustomEvents
{
    public class CustomEvent
    {
        public CustomEvent(int id, string name, Guid sourceEntityType)
        {
            Id = id;
            Name = name;
            SourceEntityType = sourceEntityType;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public Guid SourceEntityType { get; private set; }
    }
}
