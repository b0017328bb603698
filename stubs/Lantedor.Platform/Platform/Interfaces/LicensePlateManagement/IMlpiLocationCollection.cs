// Stand-in for the host's locations of a plate inventory rule (Lantedor.Platform.Interfaces.LicensePlateManagement); the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IMlpiLocationCollection : IReadOnlyCollection<IMlpiLocation>
    {
        bool TryGetLocation(Guid locationId, out IMlpiLocation location);
    }
}
