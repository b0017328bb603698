// Stand-in for the host's report base class (Lantedor.Synergis.Reporting); the host is not shipped.
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Reporting.Filters;

namespace Lantedor.Synergis.Reporting
{
    /// <summary>
    /// Base of the reports the host finds by their Report attribute: the host sets the proxy and the filter, then
    /// runs Execute, which builds the query and starts it on the report manager; the rows come back into the result.
    /// </summary>
    public abstract class ReportBase
    {
        protected ReportBase()
        {
            Filter = CreateReportFilter();
        }

        public IDatastoreProxy Proxy { get; set; }

        public ReportFilterBase Filter { get; set; }

        public IQuery ReportQuery { get; private set; }

        /// <summary>
        /// The cookie of the running query, under which its results come back.
        /// </summary>
        public Guid Cookie { get; protected set; }

        public int? TotalCount { get; protected set; }

        public TimeSpan Timeout { get; set; }

        public int MaximumResultCount { get; set; }

        protected ILogger Logger { get; } = GlobalLogManager.CreateInstanceLogger(null);

        /// <summary>
        /// Builds the query from the filter; the reports add their criteria and start it.
        /// </summary>
        public virtual void Execute()
        {
            ReportQuery = CreateReportQuery();
        }

        /// <summary>
        /// The object the host merges the query's rows into.
        /// </summary>
        public abstract ReportResult CreateReportResult();

        protected abstract ReportFilterBase CreateReportFilter();

        protected abstract IQuery CreateReportQuery();

        /// <summary>
        /// The time range as absolute UTC times: a relative range ends now.
        /// </summary>
        protected TimeRange FlattenTime(TimeRangeCriteria time)
        {
            if (time.IsAbsolute)
            {
                return new TimeRange { StartTimeUtc = time.StartTimeUtc, EndTimeUtc = time.EndTimeUtc };
            }

            var now = DateTime.UtcNow;
            return new TimeRange { StartTimeUtc = now - time.Last, EndTimeUtc = now };
        }
    }
}
