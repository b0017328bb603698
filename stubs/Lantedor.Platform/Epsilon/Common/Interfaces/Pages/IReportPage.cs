// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.Pages.IReportPage; the host is not shipped.
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public interface IReportPage
    {
        IReport Report { get; }
    }
}
