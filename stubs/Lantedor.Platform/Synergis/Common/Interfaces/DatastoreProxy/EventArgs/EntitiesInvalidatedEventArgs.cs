// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntitiesInvalidatedEventArgs; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class EntitiesInvalidatedEventArgs : System.EventArgs
    {
        public EntitiesInvalidatedEventArgs(IEnumerable<Guid> entityGuids)
        {
            EntityGuids = entityGuids;
        }

        public IEnumerable<Guid> EntityGuids { get; }
    }
}
