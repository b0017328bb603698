// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.CardholderRootEntitiesPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CardholderRootEntitiesPageQuery : RootEntitiesPageQuery
    {
        public bool? CanEscort { get; set; }

        public bool ReturnOnlyGroups { get; set; }
    }
}
