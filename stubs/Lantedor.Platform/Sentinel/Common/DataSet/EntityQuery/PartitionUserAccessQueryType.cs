// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.PartitionUserAccessQueryType; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Which partition accesses of a user a <see cref="PartitionUserAccessQuery"/> returns.
    /// </summary>
    public enum PartitionUserAccessQueryType
    {
        Explicit
    }
}
