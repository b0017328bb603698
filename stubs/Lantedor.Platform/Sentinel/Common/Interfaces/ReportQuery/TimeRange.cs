// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.TimeRange; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public class TimeRange
    {
        public DateTime StartTimeUtc { get; set; }

        public DateTime EndTimeUtc { get; set; }
    }
}
