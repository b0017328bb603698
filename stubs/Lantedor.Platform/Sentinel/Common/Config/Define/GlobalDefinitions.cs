// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.GlobalDefinitions; the host is not shipped.
namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalDefinitions
    {
        public static string NormalizeDirectoryEndpoint(string endpoint, int defaultPort) => endpoint;
    }
}
