// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    /// <summary>
    /// Entities whose data changed.
    /// </summary>
    public class EntityInvalidatedEventArgs : System.EventArgs
    {
        public EntityInvalidatedEventArgs(IList<EventUpdateData> updates, bool isLocalUpdate, bool isRollbackUpdate)
        {
            Updates = updates;
            IsLocalUpdate = isLocalUpdate;
            IsRollbackUpdate = isRollbackUpdate;
        }

        public IList<EventUpdateData> Updates { get; }

        /// <summary>
        /// The change was made by this client.
        /// </summary>
        public bool IsLocalUpdate { get; }

        public bool IsRollbackUpdate { get; }
    }
}
