// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.IQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// The query a report builds and hands to the report manager.
    /// </summary>
    public interface IQuery : IReportQuery
    {
    }
}
