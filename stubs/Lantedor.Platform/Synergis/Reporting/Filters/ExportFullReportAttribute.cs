// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.ExportFullReportAttribute; the host is not shipped.
using System;

namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// Marks a report whose export holds every result, not only the rows shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportFullReportAttribute : Attribute
    {
    }
}
