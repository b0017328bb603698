// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.RefreshEntityFilterEventArgs; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// Raised when the entities a map shows changed.
    /// </summary>
    public class RefreshEntityFilterEventArgs : System.EventArgs
    {
        public bool HasNewViews { get; set; }

        public IList<Guid> RemovedEntities { get; set; }
    }
}
