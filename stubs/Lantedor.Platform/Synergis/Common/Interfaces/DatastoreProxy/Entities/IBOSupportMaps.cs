// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSupportMaps; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An entity that can be placed on maps.
    /// </summary>
    public interface IBOSupportMaps : IBOEntity
    {
        /// <summary>
        /// The map of the entity, or Guid.Empty.
        /// </summary>
        Guid Map { get; }

        List<Guid> Children { get; }

        /// <summary>The map the entity points at.</summary>
    }
}
