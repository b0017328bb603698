// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAlarm; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An alarm entity.
    /// </summary>
    public interface IBOAlarm : IBOEntity
    {
        List<Guid> AttachedEntities { get; }
    }
}
