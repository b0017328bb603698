// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IBOZone; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// A zone entity.
    /// </summary>
    public interface IBOZone : IBOEntity
    {
        ZoneState ZoneState { get; }

        ZoneArmingState ArmingState { get; }

        List<Guid> Children { get; }
    }
}
