// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.ReportAttribute; the host is not shipped.
using System;
using Lantedor.Windows.Controls.Workspace;

namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// Marks a report class: the host lists the report under its Guid, name, category and images.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ReportAttribute : Attribute
    {
        public ReportAttribute(string reportId, int nameId, string categoryId, int smallImage, int largeImage, int criteriaHelpId, int reportHelpId, TechnologyType technology)
        {
            ReportId = new Guid(reportId);
            NameId = nameId;
            CategoryId = new Guid(categoryId);
            SmallImage = smallImage;
            LargeImage = largeImage;
            CriteriaHelpId = criteriaHelpId;
            ReportHelpId = reportHelpId;
            Technology = technology;
        }

        public Guid ReportId { get; }

        public int NameId { get; }

        public Guid CategoryId { get; }

        public int SmallImage { get; }

        public int LargeImage { get; }

        public int CriteriaHelpId { get; }

        public int ReportHelpId { get; }

        public TechnologyType Technology { get; }
    }
}
