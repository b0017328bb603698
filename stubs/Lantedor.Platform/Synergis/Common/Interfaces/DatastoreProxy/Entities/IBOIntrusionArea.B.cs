// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOIntrusionArea; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public partial interface IBOIntrusionArea
    {
        ArmingState ArmingState { get; }

        AlarmState AlarmState { get; }

        List<Guid> Children { get; }
    }
}
