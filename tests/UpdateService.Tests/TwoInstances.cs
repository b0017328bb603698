using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace UpdateService.Tests
{
    /// <summary>
    /// Two update services on this machine (DESIGN.md, "Two update services on one machine"): the
    /// main one here on free 127.0.0.1 ports, and a slave of it on the same ports in a network
    /// namespace of its own (ip netns exec), joined by a veth pair with HostAddress on this side and
    /// NamespaceAddress inside, in a 10.x.y.0/30 that no address or route of the machine has. Each
    /// listens on every address of its side: the slave reaches the main at HostAddress, the test the
    /// main at 127.0.0.1 and the slave at NamespaceAddress. Neither is started; Dispose stops both and
    /// removes the pair and the namespace, after a failed test too. Needs root.
    /// </summary>
    internal sealed class TwoInstances : IDisposable
    {
        private static int _count;

        private readonly string _hostLink;

        public TwoInstances(string folder)
        {
            var id = $"{Process.GetCurrentProcess().Id}x{Interlocked.Increment(ref _count)}";
            var namespaceLink = $"gus{id}n";
            Namespace = $"gus{id}";
            _hostLink = $"gus{id}h";
            var subnet = FindFreeSubnet();
            HostAddress = subnet + "1";
            NamespaceAddress = subnet + "2";
            try
            {
                Ip($"netns add {Namespace}");
                Ip($"link add {_hostLink} type veth peer name {namespaceLink}");
                Ip($"link set {namespaceLink} netns {Namespace}");
                Ip($"addr add {HostAddress}/30 dev {_hostLink}");
                Ip($"link set {_hostLink} up");
                Ip($"-n {Namespace} addr add {NamespaceAddress}/30 dev {namespaceLink}");
                Ip($"-n {Namespace} link set {namespaceLink} up");
                Ip($"-n {Namespace} link set lo up");
            }
            catch
            {
                Dispose();
                throw;
            }

            Main = new ServiceProcess(Directory.CreateDirectory(Path.Combine(folder, "main")).FullName);
            Slave = new ServiceProcess(Directory.CreateDirectory(Path.Combine(folder, "slave")).FullName, NamespaceAddress, Main.HttpPort, Main.HttpsPort, Namespace);
            Slave.Settings["MasterAddress"] = HostAddress;
        }

        public string Namespace { get; }

        public string HostAddress { get; }

        public string NamespaceAddress { get; }

        /// <summary>The main update service (its settings file's MasterAddress is 127.0.0.1).</summary>
        public ServiceProcess Main { get; }

        /// <summary>The slave, in the namespace (its MasterAddress is HostAddress).</summary>
        public ServiceProcess Slave { get; }

        public void Dispose()
        {
            Slave?.Dispose();
            Main?.Dispose();
            foreach (var arguments in new[] { $"link del {_hostLink}", $"netns del {Namespace}" })
            {
                try
                {
                    Ip(arguments);
                }
                catch (InvalidOperationException)
                {
                    // Not made, or gone with the namespace.
                }
            }
        }

        /// <summary>
        /// "10.x.y." of a 10.x.y.0/30 that overlaps no network of the machine's addresses and routes.
        /// </summary>
        private static string FindFreeSubnet()
        {
            uint ToNumber(string address) => BitConverter.ToUInt32(IPAddress.Parse(address).GetAddressBytes().Reverse().ToArray(), 0);
            var taken = Regex.Matches(Ip("-4 -o addr show") + Ip("-4 route show"), @"\b(\d+\.\d+\.\d+\.\d+)(?:/(\d+))?")
                .Cast<Match>()
                .Select(match => (Network: ToNumber(match.Groups[1].Value), Bits: match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 32))
                .ToList();
            var seed = Process.GetCurrentProcess().Id + _count;
            for (var attempt = 0; attempt < 12500; attempt++)
            {
                var subnet = $"10.{200 + (seed + attempt) / 250 % 50}.{(seed + attempt) % 250}.";
                var candidate = ToNumber(subnet + "0");
                if (!taken.Any(network =>
                    {
                        var mask = Math.Min(network.Bits, 30) == 0 ? 0 : uint.MaxValue << (32 - Math.Min(network.Bits, 30));
                        return (candidate & mask) == (network.Network & mask);
                    }))
                {
                    return subnet;
                }
            }

            throw new InvalidOperationException("No free 10.x.y.0/30 for the namespace pair.");
        }

        private static string Ip(string arguments)
        {
            using (var ip = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                var output = ip.StandardOutput.ReadToEnd();
                var error = ip.StandardError.ReadToEnd();
                ip.WaitForExit();
                if (ip.ExitCode != 0)
                {
                    throw new InvalidOperationException($"ip {arguments}: {error.Trim()}");
                }

                return output;
            }
        }
    }
}
