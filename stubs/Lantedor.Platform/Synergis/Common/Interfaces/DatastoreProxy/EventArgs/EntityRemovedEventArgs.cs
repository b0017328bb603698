// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityRemovedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityRemovedEventArgs : System.EventArgs
    {
        public EntityRemovedEventArgs(IList<EventUpdateData> updates)
        {
            Updates = updates;
        }

        public IList<EventUpdateData> Updates { get; }
    }
}
