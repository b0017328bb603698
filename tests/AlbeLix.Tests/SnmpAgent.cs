using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using SnmpSharpNet;

namespace AlbeLix.Tests
{
    /// <summary>
    /// Runs Debian's snmpd (package snmpd, installed by .ci/run) with snmpd.conf on a free port for
    /// the tests of one class, and runs snmptrap (package snmp).
    /// </summary>
    public sealed class SnmpAgent : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "albelix-snmpd-" + Guid.NewGuid().ToString("N"));
        private readonly Process _snmpd;

        public SnmpAgent()
        {
            string conf = File.ReadAllText(Path.Combine(Path.GetDirectoryName(new Uri(typeof(SnmpAgent).Assembly.CodeBase).LocalPath), "snmpd.conf"));
            Host = Regex.Match(conf, @"agentAddress udp:([^:]+):").Groups[1].Value;
            Port = FreeUdpPort();
            Directory.CreateDirectory(_dir);
            File.WriteAllText(Path.Combine(_dir, "snmpd.conf"), conf.Replace("{port}", Port.ToString()));
            _snmpd = Start(File.Exists("/usr/sbin/snmpd") ? "/usr/sbin/snmpd" : "snmpd", "-f -C -Lf " + _dir + "/snmpd.log -c " + _dir + "/snmpd.conf");
            Pdu pdu = new Pdu(PduType.Get);
            pdu.VbList.Add("1.3.6.1.2.1.1.3.0");
            for (int i = 0; i < 50 && Request(pdu, new AgentParameters(SnmpVersion.Ver2, new OctetString("public")), 200) == null; i++)
            {
                Thread.Sleep(100);
            }
        }

        public string Host { get; }

        public int Port { get; }

        public SnmpPacket Request(Pdu pdu, IAgentParameters parameters, int timeout = 2000)
        {
            UdpTarget target = new UdpTarget((IPAddress)new IpAddress(Host), Port, timeout, 1);
            try
            {
                return target.Request(pdu, parameters);
            }
            finally
            {
                target.Close();
            }
        }

        public int FreeUdpPort()
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(IPAddress.Parse(Host), 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
        }

        /// <summary>Sends one trap with snmptrap to host:port; args are the version's own arguments.</summary>
        public void SendTrap(string versionArgs, int port, string trapArgs)
        {
            Process snmptrap = Start("snmptrap", versionArgs + " " + Host + ":" + port + " " + trapArgs);
            snmptrap.WaitForExit(10000);
        }

        private Process Start(string file, string args)
        {
            ProcessStartInfo start = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["SNMP_PERSISTENT_DIR"] = _dir;
            start.EnvironmentVariables["MIBS"] = "";
            start.EnvironmentVariables["MIBDIRS"] = _dir;
            Process process = Process.Start(start);
            process.BeginErrorReadLine();
            process.BeginOutputReadLine();
            return process;
        }

        public void Dispose()
        {
            _snmpd.Kill();
            _snmpd.WaitForExit(5000);
            Directory.Delete(_dir, true);
        }
    }
}
