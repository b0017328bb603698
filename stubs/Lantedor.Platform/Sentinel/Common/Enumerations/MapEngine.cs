// Stand-in for the host's Lantedor.Sentinel.Common.Enumerations.MapEngine; the host is not shipped.
namespace Lantedor.Sentinel.Common.Enumerations
{
    public enum MapEngine
    {
        None,
        Bing
    }
}
