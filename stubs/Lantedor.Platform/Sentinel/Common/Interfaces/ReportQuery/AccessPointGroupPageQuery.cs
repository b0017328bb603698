// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.ReportQuery.AccessPointGroupPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    /// <summary>
    /// A query of access point groups by page.
    /// </summary>
    public partial class AccessPointGroupPageQuery
    {
    }
}
