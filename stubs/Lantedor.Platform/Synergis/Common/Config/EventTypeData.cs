// Stand-in for the host's Lantedor.Synergis.Common.Config.EventTypeData; the host is not shipped.
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;

namespace Lantedor.Synergis.Common.Config
{
    public class EventTypeData
    {
        public EventType EventType { get; set; }

        public string Name { get; set; }

        public Images.SmallImage Image { get; set; }
    }
}
