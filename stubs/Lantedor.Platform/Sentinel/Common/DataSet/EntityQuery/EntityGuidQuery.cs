// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public partial class EntityGuidQuery
    {
    }
}
