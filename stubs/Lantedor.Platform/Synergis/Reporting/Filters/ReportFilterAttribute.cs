// Stand-in for the host's Lantedor.Synergis.Reporting.Filters.ReportFilterAttribute; the host is not shipped.
using System;

namespace Lantedor.Synergis.Reporting.Filters
{
    /// <summary>
    /// Marks a property of a report filter: the host shows it with a control of FilterType, titled by TitleId and
    /// given the Parameters (FilterBase.SetParameters).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportFilterAttribute : Attribute
    {
        public ReportFilterAttribute(int titleId, bool isMandatory, Type filterType, params object[] parameters)
        {
            TitleId = titleId;
            IsMandatory = isMandatory;
            FilterType = filterType;
            Parameters = parameters;
        }

        public int TitleId { get; }

        public bool IsMandatory { get; }

        public Type FilterType { get; }

        public object[] Parameters { get; }
    }
}
