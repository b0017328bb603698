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
            EntityGuid = entityId;
            Fields = fields;
        }

        public Guid EntityGuid { get; }

        public FieldsCollection Fields { get; }

        /// <summary>
        /// The map object asked for, when one in particular is; null otherwise.
        /// </summary>
        public IMapObject MapObject { get; set; }
    }
}
