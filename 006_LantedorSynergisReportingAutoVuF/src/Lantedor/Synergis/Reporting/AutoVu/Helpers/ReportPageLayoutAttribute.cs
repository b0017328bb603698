using System;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// Gives the page layout a report is printed and exported in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ReportPageLayoutAttribute : Attribute
    {
        public ReportPageLayoutAttribute(PageLayout pageLayout)
        {
            PageLayout = pageLayout;
        }

        public PageLayout PageLayout { get; }
    }
}
