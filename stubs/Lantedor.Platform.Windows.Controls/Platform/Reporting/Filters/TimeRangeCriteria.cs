// Stand-in for the host's time range criteria (Lantedor.Platform.Reporting.Filters); the host is not shipped.
using System;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Reporting.Filters
{
    /// <summary>
    /// A time range: absolute (from, to, UTC) or the last span of time before the report runs.
    /// </summary>
    public class TimeRangeCriteria : Criteria
    {
        public bool IsAbsolute { get; set; }

        public DateTime StartTimeUtc { get; set; }

        public DateTime EndTimeUtc { get; set; }

        public TimeSpan Last { get; set; }
    }
}
