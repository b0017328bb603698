// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.Services.EventBox; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Sentinel.Common.Interfaces.Services
{
    /// <summary>
    /// An event as the monitoring pop-ups show it.
    /// </summary>
    public class EventBox
    {
        /// <summary>The fields of the event by name (EventName, EventTimestamp, CardholderGuid, ...).</summary>
        public FieldsCollection Fields { get; set; } = new FieldsCollection();
    }
}
