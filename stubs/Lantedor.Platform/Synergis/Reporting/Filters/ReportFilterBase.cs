// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.ReportFilterBase; the host is not shipped.
namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// Base of the settings (criteria) of a report, saved as XML with the task; each property marked with a
    /// ReportFilter attribute is one filter.
    /// </summary>
    public abstract class ReportFilterBase
    {
    }
}
