// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.CredentialRootEntitiesPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CredentialRootEntitiesPageQuery : RootEntitiesPageQuery
    {
    }
}
