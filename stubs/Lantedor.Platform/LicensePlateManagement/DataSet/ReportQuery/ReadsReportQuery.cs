// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReadsReportQuery; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    /// <summary>
    /// Queries the plate reads of the LPR units and patrollers.
    /// </summary>
    public class ReadsReportQuery : Lantedor.Sentinel.Common.Interfaces.ReportQuery.ReportQuery, IQuery
    {
        public ReadsReportQuery(bool useDeviceTimeZone)
            : base(useDeviceTimeZone)
        {
        }

        public List<CustomFieldFilterValue> CustomFields { get; } = new List<CustomFieldFilterValue>();

        public ReportQueryFilterManager FilterManager { get; } = new ReportQueryFilterManager();

        public RetrieveImagesOptions RetrieveImagesOptions { get; set; }

        public void AddEntityToQuery(Guid entity, EntityType type)
        {
            QueryEntities.Add(entity);
        }

        /// <summary>
        /// Has the role expand the included entities to their members, less the excluded ones; this stand-in expands nothing.
        /// </summary>
        public void SetExpansion(IEnumerable<Guid> included, IEnumerable<Guid> excluded)
        {
        }
    }
}
