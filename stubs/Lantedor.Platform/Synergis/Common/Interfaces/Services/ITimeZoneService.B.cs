// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITimeZoneService; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public partial interface ITimeZoneService
    {
        /// <summary>
        /// Raised when the time zone shown changes.
        /// </summary>
        event EventHandler Modified;    }
}
