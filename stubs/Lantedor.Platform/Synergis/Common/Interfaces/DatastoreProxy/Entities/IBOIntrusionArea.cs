// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOIntrusionArea; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    /// <summary>
    /// An intrusion detection area entity.
    /// </summary>
    public interface IBOIntrusionArea : IBOEntity
    {
        ArmingState ArmingState { get; }

        AlarmState AlarmState { get; }

        List<Guid> Children { get; }
    }
}
