// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EventInsertData; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    /// <summary>
    /// One entity of an entity added or removed event.
    /// </summary>
    public class EventInsertData : EventUpdateData
    {
        public EventInsertData(Guid entityGuid, EntityType entityType, ValidFlags validFlag)
            : base(entityGuid, entityType, validFlag)
        {
        }
    }
}
