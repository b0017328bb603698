// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.IEntityQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public interface IEntityQuery
    {
    }
}
