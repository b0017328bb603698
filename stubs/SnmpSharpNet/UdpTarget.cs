// Stand-in for SnmpSharpNet (not served here): an SNMP agent reached over UDP, with timeout and retries; v1/v2c requests, v3 discovery and v3 requests.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace SnmpSharpNet
{
    public class UdpTarget
    {
        private readonly IPEndPoint _agent;
        private readonly int _timeout;
        private readonly int _retry;
        private readonly Socket _socket;

        /// <summary>timeout is in milliseconds per attempt; retry is the number of attempts after the first.</summary>
        public UdpTarget(IPAddress peer, int port, int timeout, int retry)
        {
            _agent = new IPEndPoint(peer, port);
            _timeout = timeout;
            _retry = retry;
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(IPAddress.Any, 0));
        }

        /// <summary>
        /// Sends the PDU and returns the agent's reply: a SnmpV1Packet, SnmpV2Packet or
        /// SnmpV3Packet as the parameters' version says, or null when no reply came in time.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, IAgentParameters agentParameters)
        {
            SecureAgentParameters secure = agentParameters as SecureAgentParameters;
            if (secure != null)
            {
                return RequestV3(pdu, secure);
            }
            AgentParameters parameters = (AgentParameters)agentParameters;
            pdu.NewRequestId();
            Func<SnmpCommunityPacket> newPacket = () => parameters.Version == SnmpVersion.Ver1 ? (SnmpCommunityPacket)new SnmpV1Packet() : new SnmpV2Packet();
            SnmpCommunityPacket packet = newPacket();
            packet.Community = parameters.Community;
            packet.Pdu = pdu;
            return Exchange(packet.encode(), (buffer, length) =>
            {
                SnmpCommunityPacket reply = newPacket();
                reply.decode(buffer, length);
                return reply.Pdu.RequestId == pdu.RequestId ? reply : null;
            });
        }

        /// <summary>
        /// Learns the agent's engine id, boots and time from the report it sends to an empty
        /// SNMPv3 request (RFC 3414 4); false when no such report came.
        /// </summary>
        public bool Discovery(SecureAgentParameters param)
        {
            SnmpV3Packet packet = new SnmpV3Packet();
            packet.ScopedPdu.NewRequestId();
            SnmpV3Packet reply = ExchangeV3(packet, null);
            if (reply == null || reply.USM.EngineId.Length == 0)
            {
                return false;
            }
            param.UpdateEngine(reply.USM);
            return true;
        }

        public void Close()
        {
            _socket.Close();
        }

        /// <summary>
        /// An agent whose clock differs answers with a notInTimeWindows report carrying its time;
        /// the request is then sent once more with that time.
        /// </summary>
        private SnmpV3Packet RequestV3(Pdu pdu, SecureAgentParameters param)
        {
            if (!param.HasEngine && !Discovery(param))
            {
                return null;
            }
            for (int attempt = 0; ; attempt++)
            {
                pdu.NewRequestId();
                SnmpV3Packet reply = ExchangeV3(param.NewPacket(pdu), param);
                if (attempt > 0 || reply == null || reply.ScopedPdu.Type != PduType.Report || reply.ScopedPdu.VbList.Count == 0
                    || reply.ScopedPdu.VbList[0].Oid.ToString() != SnmpConstants.UsmStatsNotInTimeWindows)
                {
                    return reply;
                }
                param.UpdateEngine(reply.USM);
            }
        }

        private SnmpV3Packet ExchangeV3(SnmpV3Packet request, SecureAgentParameters param)
        {
            return (SnmpV3Packet)Exchange(request.encode(), (buffer, length) =>
            {
                if (SnmpPacket.GetProtocolVersion(buffer, length) != (int)SnmpVersion.Ver3)
                {
                    return null;
                }
                SnmpV3Packet reply = new SnmpV3Packet();
                if (param != null)
                {
                    param.SetSecrets(reply.USM);
                }
                reply.decode(buffer, length);
                return reply.MessageId == request.MessageId ? reply : null;
            });
        }

        /// <summary>
        /// Sends the request and waits up to the timeout for a datagram from the agent that
        /// match accepts; the request goes out 1 + retry times. Replies that do not decode or do
        /// not belong to the request are dropped.
        /// </summary>
        private SnmpPacket Exchange(byte[] request, Func<byte[], int, SnmpPacket> match)
        {
            byte[] buffer = new byte[65535];
            for (int attempt = 0; attempt <= _retry; attempt++)
            {
                _socket.SendTo(request, _agent);
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(_timeout);
                int wait;
                while ((wait = (int)(deadline - DateTime.UtcNow).TotalMilliseconds) > 0 && _socket.Poll(wait * 1000, SelectMode.SelectRead))
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int length;
                    try
                    {
                        length = _socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    if (!from.Equals(_agent))
                    {
                        continue;
                    }
                    try
                    {
                        SnmpPacket reply = match(buffer, length);
                        if (reply != null)
                        {
                            return reply;
                        }
                    }
                    catch (Exception ex) when (ex is FormatException || ex is AuthenticationException || ex is CryptographicException)
                    {
                    }
                }
            }
            return null;
        }
    }
}
