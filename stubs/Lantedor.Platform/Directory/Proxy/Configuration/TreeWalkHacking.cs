// Stand-in for the host's Lantedor.Directory.Proxy.Configuration.TreeWalkHacking; the host is not shipped.
namespace Lantedor.Directory.Proxy.Configuration
{
    public static class TreeWalkHacking
    {
        public static void Deactivate()
        {
        }

        public static void Reactivate()
        {
        }
    }
}
