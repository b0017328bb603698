// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ElementSelectedEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    /// <summary>
    /// Raised when the selection of map elements changed.
    /// </summary>
    public class ElementSelectedEventArgs : System.EventArgs
    {
        public Guid SelectedElementUniqueId { get; set; }
    }
}
