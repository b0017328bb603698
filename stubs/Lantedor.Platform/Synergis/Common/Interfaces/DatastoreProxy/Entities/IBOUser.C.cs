// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOUser; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOUser
    {
        /// <summary>
        /// The user's default map, or an area whose map is used.
        /// </summary>
        Guid DefaultMapId { get; }
    }
}
