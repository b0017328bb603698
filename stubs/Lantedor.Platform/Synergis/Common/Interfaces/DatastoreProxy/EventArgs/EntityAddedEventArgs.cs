// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityAddedEventArgs; the host is not shipped.
using System.Collections.Generic;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntityAddedEventArgs : System.EventArgs
    {
        public EntityAddedEventArgs(IList<EventUpdateData> updates)
        {
            Updates = updates;
        }

        public IList<EventUpdateData> Updates { get; }
    }
}
