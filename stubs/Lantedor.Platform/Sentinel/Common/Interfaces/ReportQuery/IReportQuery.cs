// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.IReportQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public interface IReportQuery
    {
    }
}
