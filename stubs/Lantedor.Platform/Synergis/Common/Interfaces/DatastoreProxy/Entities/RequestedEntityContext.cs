// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.RequestedEntityContext; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// The entity a map was asked to show, with the event fields that came with the request.
    /// </summary>
    public class RequestedEntityContext
    {
        public RequestedEntityContext(Guid entityId, FieldsCollection fields)
        {
            EntityId = entityId;
            Fields = fields;
        }

        public Guid EntityId { get; }

        public FieldsCollection Fields { get; }
    }
}
