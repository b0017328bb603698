// Stand-in for the host's Lantedor.Network.EndPointHelper; the host is not shipped.
namespace Lantedor.Network
{
    public static class EndPointHelper
    {
        public static string BuildStandardString(string host, int port) => host + ":" + port;

        public static void SplitAddress(string address, out string host, out int port)
        {
            host = address;
            port = 0;
        }
    }
}
