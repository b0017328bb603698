using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using SnmpSharpNet;
using Xunit;

namespace AlbeLix.Tests
{
    /// <summary>
    /// The SnmpSharpNet stand-in against Debian's snmpd and snmptrap, called the way AlbeLix calls it
    /// (ButtonTileViewModel itself cannot load without WPF).
    /// </summary>
    public class SnmpTests : IClassFixture<SnmpAgent>
    {
        private const string SysDescr = "1.3.6.1.2.1.1.1.0", SysContact = "1.3.6.1.2.1.1.4.0", NetLinkTime = "1.3.6.1.4.1.42520.5.100.1.0";
        private readonly SnmpAgent _agent;

        public SnmpTests(SnmpAgent agent)
        {
            _agent = agent;
        }

        private static Pdu Get(params string[] oids)
        {
            Pdu pdu = new Pdu(PduType.Get);
            foreach (string oid in oids)
            {
                pdu.VbList.Add(oid);
            }
            return pdu;
        }

        private static Pdu Set(string oid, string value)
        {
            Pdu pdu = new Pdu(PduType.Set);
            pdu.VbList.Add(new Oid(oid), new OctetString(value));
            return pdu;
        }

        [Fact]
        public void V2cGetReturnsValuesInRequestOrderAndMissingOidAsNoSuchObject()
        {
            AgentParameters param = new AgentParameters(new OctetString("public"));
            param.Version = SnmpVersion.Ver2;
            SnmpV2Packet result = (SnmpV2Packet)_agent.Request(Get(SysDescr, NetLinkTime), param);

            Assert.Equal(0, result.Pdu.ErrorStatus);
            Assert.Equal(new[] { SysDescr, NetLinkTime }, result.Pdu.VbList.Select(vb => vb.Oid.ToString()));
            Assert.Equal("OctetString", SnmpConstants.GetTypeName(result.Pdu[0].Value.Type));
            Assert.NotEqual("", result.Pdu[0].Value.ToString());
            Assert.Contains("No-Such-Object", result.Pdu[1].Value.ToString());
        }

        [Fact]
        public void V1GetOfMissingOidGivesNoSuchNameError()
        {
            AgentParameters param = new AgentParameters(new OctetString("public"));
            param.Version = SnmpVersion.Ver1;
            SnmpV1Packet result = (SnmpV1Packet)_agent.Request(Get(SysDescr, NetLinkTime), param);

            Assert.Equal(2, result.Pdu.ErrorStatus);
            Assert.Equal(2, result.Pdu.ErrorIndex);
            Assert.Equal("No such name", SnmpError.ErrorMessage(result.Pdu.ErrorStatus));
        }

        [Fact]
        public void V2cSetWritesOctetString()
        {
            SnmpV2Packet set = _agent.Request(Set(SysContact, "albelix v2c"), new AgentParameters(SnmpVersion.Ver2, new OctetString("private"))) as SnmpV2Packet;
            Assert.Equal(0, set.Pdu.ErrorStatus);
            Assert.Equal("albelix v2c", set.Pdu[0].Value.ToString());

            SnmpV2Packet readOnly = _agent.Request(Set(SysContact, "x"), new AgentParameters(SnmpVersion.Ver2, new OctetString("public"))) as SnmpV2Packet;
            Assert.NotEqual(0, readOnly.Pdu.ErrorStatus);
        }

        [Fact]
        public void V3DiscoveryThenAuthPrivGetAndSet()
        {
            UdpTarget target = new UdpTarget((IPAddress)new IpAddress(_agent.Host), _agent.Port, 2000, 1);
            SecureAgentParameters param = new SecureAgentParameters();
            Assert.True(target.Discovery(param));
            param.authPriv("albelix", AuthenticationDigests.MD5, "albelixpass", PrivacyProtocols.DES, "albelixpass");

            SnmpV3Packet set = (SnmpV3Packet)target.Request(Set(SysContact, "albelix v3"), param);
            SnmpV3Packet get = (SnmpV3Packet)target.Request(Get(SysContact, NetLinkTime), param);
            target.Close();

            Assert.Equal(PduType.Response, set.ScopedPdu.Type);
            Assert.Equal(0, set.ScopedPdu.ErrorStatus);
            Assert.Equal("albelix v3", get.ScopedPdu.VbList[0].Value.ToString());
            Assert.Contains("No-Such-Object", get.ScopedPdu.VbList[1].Value.ToString());
        }

        [Fact]
        public void V3WrongPasswordGetsWrongDigestsReport()
        {
            UdpTarget target = new UdpTarget((IPAddress)new IpAddress(_agent.Host), _agent.Port, 2000, 1);
            SecureAgentParameters param = new SecureAgentParameters();
            Assert.True(target.Discovery(param));
            param.authPriv("albelix", AuthenticationDigests.MD5, "wrongpassword", PrivacyProtocols.DES, "wrongpassword");
            SnmpV3Packet result = (SnmpV3Packet)target.Request(Get(SysDescr), param);
            target.Close();

            Assert.Equal(PduType.Report, result.ScopedPdu.Type);
            Assert.Equal("1.3.6.1.6.3.15.1.1.5.0", result.ScopedPdu.VbList[0].Oid.ToString());
        }

        [Fact]
        public void SilentAgentIsAskedOncePlusRetriesThenNull()
        {
            using (Socket silent = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                silent.Bind(new IPEndPoint(IPAddress.Parse(_agent.Host), 0));
                UdpTarget target = new UdpTarget((IPAddress)new IpAddress(_agent.Host), ((IPEndPoint)silent.LocalEndPoint).Port, 200, 2);

                Assert.Null(target.Request(Get(SysDescr), new AgentParameters(SnmpVersion.Ver2, new OctetString("public"))));
                Assert.False(target.Discovery(new SecureAgentParameters()));
                target.Close();
                int count = 0;
                for (byte[] buffer = new byte[65535]; silent.Poll(0, SelectMode.SelectRead); count++)
                {
                    silent.Receive(buffer);
                }
                Assert.Equal(6, count);
            }
        }

        /// <summary>
        /// The trap receiver's steps: version peek, decode by version (v3: USM header, user match on
        /// name, secrets; a wrong password throws), then the binding values joined by "\r\n".
        /// </summary>
        [Theory]
        [InlineData("-v 1 -c public", "1.3.6.1.4.1.42520 \"\" 6 17 \"\" 1.3.6.1.4.1.42520.1.1 s \"PSU fault\"", 0, true)]
        [InlineData("-v 2c -c public", "\"\" 1.3.6.1.4.1.42520.0.1 1.3.6.1.4.1.42520.1.1 s \"PSU fault\"", 1, true)]
        [InlineData("-v 3 -e 0x8000000001020304 -u trapuser -l authPriv -a MD5 -A trappass1 -x DES -X trappass1", "\"\" 1.3.6.1.4.1.42520.0.1 1.3.6.1.4.1.42520.1.1 s \"PSU fault\"", 3, true)]
        [InlineData("-v 3 -e 0x8000000001020304 -u trapuser -l authPriv -a MD5 -A otherpass -x DES -X otherpass", "\"\" 1.3.6.1.4.1.42520.0.1 1.3.6.1.4.1.42520.1.1 s \"PSU fault\"", 3, false)]
        public void TrapsOfEachVersionDecodeToTheirValues(string versionArgs, string trapArgs, int version, bool knownPassword)
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(IPAddress.Parse(_agent.Host), 0));
                socket.ReceiveTimeout = 10000;
                _agent.SendTrap(versionArgs, ((IPEndPoint)socket.LocalEndPoint).Port, trapArgs);
                byte[] indata = new byte[32768];
                int inlen = socket.Receive(indata);

                Assert.Equal(version, SnmpPacket.GetProtocolVersion(indata, inlen));
                VbCollection vbs;
                if (version == (int)SnmpVersion.Ver1)
                {
                    SnmpV1TrapPacket pkt = new SnmpV1TrapPacket();
                    pkt.decode(indata, inlen);
                    vbs = pkt.Pdu.VbList;
                }
                else if (version == (int)SnmpVersion.Ver2)
                {
                    SnmpV2Packet pkt = new SnmpV2Packet();
                    pkt.decode(indata, inlen);
                    Assert.Equal(PduType.V2Trap, pkt.Pdu.Type);
                    vbs = pkt.Pdu.VbList;
                }
                else
                {
                    SnmpV3Packet pkt = new SnmpV3Packet();
                    UserSecurityModel usm = pkt.GetUSM(indata, inlen);
                    USMPeer peer = new USMPeer(null, new OctetString("trapuser"), AuthenticationDigests.MD5, new OctetString("trappass1"), PrivacyProtocols.DES, new OctetString("trappass1"));
                    Assert.False(peer.IsMatch(usm.EngineId, usm.SecurityName));
                    Assert.True(peer.IsMatch(usm.SecurityName));
                    pkt.USM.Authentication = peer.AuthenticationType;
                    pkt.USM.Privacy = peer.PrivacyType;
                    pkt.USM.PrivacySecret.Set((byte[])peer.PrivacySecret);
                    pkt.USM.AuthenticationSecret.Set((byte[])peer.AuthenticationSecret);
                    if (!knownPassword)
                    {
                        Assert.Throws<AuthenticationException>(() => pkt.decode(indata, inlen));
                        return;
                    }
                    pkt.decode(indata, inlen);
                    vbs = pkt.Pdu.VbList;
                }
                string message = string.Concat(vbs.Cast<Vb>().Select(v => v.Value.ToString() + "\r\n"));
                Assert.EndsWith("PSU fault\r\n", message);
            }
        }
    }
}
