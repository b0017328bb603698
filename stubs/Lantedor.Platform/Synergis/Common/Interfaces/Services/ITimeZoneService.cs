// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITimeZoneService; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The time zone the workspace shows times in.
    /// </summary>
    public partial interface ITimeZoneService
    {
        DateTime ToLocal(DateTime utcTime);

        DateTime ToUtc(DateTime localTime);
    }
}
