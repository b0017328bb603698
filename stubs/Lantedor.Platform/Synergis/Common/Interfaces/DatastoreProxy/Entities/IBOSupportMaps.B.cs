// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOSupportMaps
    {
        /// <summary>
        /// The map of the entity, or Guid.Empty.
        /// </summary>
        Guid Map { get; }

        List<Guid> Children { get; }
    }
}
