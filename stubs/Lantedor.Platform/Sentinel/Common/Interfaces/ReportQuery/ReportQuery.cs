// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.ReportQuery; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// Base of the report queries sent to the roles.
    /// </summary>
    public abstract class ReportQuery : IReportQuery
    {
        protected ReportQuery(bool useDeviceTimeZone)
        {
            UseDeviceTimeZone = useDeviceTimeZone;
        }

        public bool UseDeviceTimeZone { get; set; }

        public Guid Instigator { get; set; }

        public Guid UserToImpersonate { get; set; }

        public List<Guid> QueryEntities { get; set; } = new List<Guid>();

        public int MaxResultsCount { get; set; }

        public TimeRange TimeRange { get; set; }

        /// <summary>
        /// The roles that answer the query.
        /// </summary>
        public List<Guid> TargetRoles { get; } = new List<Guid>();
    }
}
