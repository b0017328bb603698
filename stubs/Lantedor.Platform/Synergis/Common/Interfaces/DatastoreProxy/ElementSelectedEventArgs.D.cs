// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ElementSelectedEventArgs; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public partial class ElementSelectedEventArgs
    {
        public Guid SelectedElementUniqueId { get; set; }
    }
}
