// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.AccessControlUnitPageQuery; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// A query for access control units, optionally of one extension type.
    /// </summary>
    public class AccessControlUnitPageQuery : IEntityQuery
    {
        public int MaxResultsCount { get; set; }

        public byte ExtensionType { get; set; }
    }
}
