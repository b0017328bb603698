// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Reporting.IReport; the host is not shipped.
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public interface IReport
    {
        bool IsChartView { get; }
    }
}
