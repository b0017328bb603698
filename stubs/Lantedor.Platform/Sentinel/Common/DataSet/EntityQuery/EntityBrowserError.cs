// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityBrowserError; the host is not shipped.
namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public enum EntityBrowserError
    {
    }
}
