// Stand-in for the host's Lantedor.Platform.Reporting.Filters.ReportFieldsAttribute; the host is not shipped.
using System;

namespace Lantedor.Platform.Reporting.Filters
{
    /// <summary>
    /// Names the report columns (fields) that a filter property filters on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReportFieldsAttribute : Attribute
    {
        public ReportFieldsAttribute(params string[] fields)
        {
            Fields = fields;
        }

        public string[] Fields { get; }
    }
}
