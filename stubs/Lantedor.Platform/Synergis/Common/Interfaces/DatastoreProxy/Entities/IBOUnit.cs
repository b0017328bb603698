// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOUnit; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUnit : IBOEntity
    {
        /// <summary>
        /// The unit's login policy as JSON; null or empty when it has none.
        /// </summary>
        string LoginPolicy { get; }

        List<Guid> Devices { get; }
    }
}
