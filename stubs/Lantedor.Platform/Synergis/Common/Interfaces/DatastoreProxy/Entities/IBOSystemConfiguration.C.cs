// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOSystemConfiguration
    {
        /// <summary>
        /// The role that manages the maps.
        /// </summary>
        Guid MapManagerId { get; }
    }
}
