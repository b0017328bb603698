// Stand-in for the host's Lantedor.Network.IPAddressExtensions; the host is not shipped.
using System.Net;
using System.Net.Sockets;

namespace Lantedor.Network
{
    /// <summary>
    /// IPv4 addresses as numbers, the first byte being the most significant.
    /// </summary>
    public static class IPAddressExtensions
    {
        public static bool IsIPv4(this IPAddress address) => address.AddressFamily == AddressFamily.InterNetwork;

        public static long ToLongValue(this IPAddress address)
        {
            long value = 0;
            foreach (var b in address.GetAddressBytes())
            {
                value = (value << 8) | b;
            }

            return value;
        }

        public static IPAddress ToIpAddress(this long value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
