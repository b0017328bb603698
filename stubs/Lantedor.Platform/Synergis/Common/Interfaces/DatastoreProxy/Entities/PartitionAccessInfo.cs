// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.PartitionAccessInfo; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class PartitionAccessInfo
    {
        public bool HasAccess { get; set; }

        public bool HasUnavailableAncestor { get; set; }

        /// <summary>
        /// The user groups the access comes from.
        /// </summary>
        public List<Guid> AccessStateFromUserGroups { get; } = new List<Guid>();

        public bool CanEditState { get; set; }
    }
}
