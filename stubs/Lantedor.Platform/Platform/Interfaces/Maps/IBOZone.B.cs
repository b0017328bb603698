// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IBOZone; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Maps
{
    public partial interface IBOZone
    {
        ZoneState ZoneState { get; }

        ZoneArmingState ArmingState { get; }

        List<Guid> Children { get; }
    }
}
