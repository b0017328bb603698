// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOAccessPoint
    {
        /// <summary>
        /// The access point group (door, elevator...) the access point belongs to.
        /// </summary>
        Guid GetParentAPG();
    }
}
