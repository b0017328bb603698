// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.WFEntityQueryResult; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public partial class WFEntityQueryResult
    {
        public bool Successful { get; set; }
    }
}
