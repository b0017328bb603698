// Stand-in for the host's Lantedor.Platform.Reporting.Filters.LprReportFilter; the host is not shipped.
using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Reporting.Filters;

namespace Lantedor.Platform.Reporting.Filters
{
    /// <summary>
    /// Base of the settings of the plate (LPR) reports: the criteria every LPR report offers. A criteria left null
    /// does not filter.
    /// </summary>
    public abstract class LprReportFilter : ReportFilterBase
    {
        [XmlElement(IsNullable = true)]
        public EntityCriteria Patrollers { get; set; }

        [XmlElement(IsNullable = true)]
        public EntityCriteria Users { get; set; }

        [XmlElement(IsNullable = true)]
        public TimeRangeCriteria EventTime { get; set; }

        [XmlElement(IsNullable = true)]
        public TimeRangeCriteria ImportedEventTime { get; set; }

        [XmlElement(IsNullable = true)]
        public PlateCriteria Plate { get; set; }

        [XmlElement(IsNullable = true)]
        public RegionCriteria Regions { get; set; }

        [XmlElement(IsNullable = true)]
        public BooleanCriteria IsProtectedCriterion { get; set; }
    }
}
