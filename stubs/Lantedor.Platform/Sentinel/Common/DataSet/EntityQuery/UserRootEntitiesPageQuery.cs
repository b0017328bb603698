// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.UserRootEntitiesPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class UserRootEntitiesPageQuery : RootEntitiesPageQuery
    {
    }
}
