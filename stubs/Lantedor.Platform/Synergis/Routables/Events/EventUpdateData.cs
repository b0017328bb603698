// Stand-in for the host's Lantedor.Synergis.Routables.Events.EventUpdateData; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Events
{
    /// <summary>
    /// One entity of an entity event: what changed in it.
    /// </summary>
    public class EventUpdateData
    {
        public EventUpdateData(Guid entityGuid, EntityType entityType, ValidFlags validFlag)
        {
            EntityGuid = entityGuid;
            EntityType = entityType;
            ValidFlag = validFlag;
        }

        public Guid EntityGuid { get; }

        public EntityType EntityType { get; }

        public ValidFlags ValidFlag { get; }

        public bool IsFlagSet(ValidFlags flag) => (ValidFlag & flag) == flag;

        public int ExtraData { get; set; }
    }
}
