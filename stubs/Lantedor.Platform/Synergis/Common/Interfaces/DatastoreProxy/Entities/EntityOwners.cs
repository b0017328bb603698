// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.EntityOwners; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// The roles that own an entity.
    /// </summary>
    public class EntityOwners
    {
        public Guid MasterRole { get; set; }
    }
}
