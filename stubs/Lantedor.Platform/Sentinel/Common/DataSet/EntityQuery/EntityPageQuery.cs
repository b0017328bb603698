// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public partial class EntityPageQuery
    {
    }
}
