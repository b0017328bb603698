// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITimeZoneService; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// The time zone the workspace shows times in.
    /// </summary>
    public interface ITimeZoneService
    {
        DateTime ToLocal(DateTime utcTime);

        DateTime ToUtc(DateTime localTime);

        /// <summary>
        /// Converts a UTC time to the local time of the given entity.
        /// </summary>
        DateTime ConvertTimeToLocal(DateTime utcTime, Guid entityGuid);

        /// <summary>
        /// Raised when the time zone shown changes.
        /// </summary>
        event EventHandler Modified;
    }
}
