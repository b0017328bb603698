// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.SystemError; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    /// <summary>
    /// Why a query failed.
    /// </summary>
    public class SystemError
    {
        public string Message { get; set; }
    }
}
