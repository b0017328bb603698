// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.WorkstationRootEntitiesPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class WorkstationRootEntitiesPageQuery : RootEntitiesPageQuery
    {
        public bool QueryIsVisible { get; set; }
    }
}
