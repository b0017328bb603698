// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITimeZoneService; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public partial interface ITimeZoneService
    {
        /// <summary>
        /// Converts a UTC time to the local time of the given entity.
        /// </summary>
        DateTime ConvertTimeToLocal(DateTime utcTime, Guid entityGuid);
    }
}
