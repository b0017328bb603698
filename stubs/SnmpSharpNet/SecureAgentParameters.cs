// Stand-in for SnmpSharpNet (not served here): the SNMPv3 agent parameters of a request: the discovered engine and the USM user.
using System;

namespace SnmpSharpNet
{
    public class SecureAgentParameters : IAgentParameters
    {
        private OctetString _engineId = new OctetString(new byte[0]);
        private int _engineBoots;
        private int _engineTime;
        private DateTime _engineTimeTakenAt = DateTime.UtcNow;
        private string _securityName = "";
        private AuthenticationDigests _authentication;
        private string _authenticationSecret = "";
        private PrivacyProtocols _privacy;
        private string _privacySecret = "";

        public SnmpVersion Version
        {
            get { return SnmpVersion.Ver3; }
        }

        /// <summary>Sets the user for authPriv requests; the secrets are the user's passwords.</summary>
        public void authPriv(string securityName, AuthenticationDigests authenticationDigest, string authenticationSecret, PrivacyProtocols privacyProtocol, string privacySecret)
        {
            _securityName = securityName;
            _authentication = authenticationDigest;
            _authenticationSecret = authenticationSecret;
            _privacy = privacyProtocol;
            _privacySecret = privacySecret;
        }

        internal bool HasEngine
        {
            get { return _engineId.Length > 0; }
        }

        /// <summary>Takes engine id, boots and time from the USM header of an agent's reply.</summary>
        internal void UpdateEngine(UserSecurityModel usm)
        {
            _engineId = usm.EngineId;
            _engineBoots = usm.EngineBoots;
            _engineTime = usm.EngineTime;
            _engineTimeTakenAt = DateTime.UtcNow;
        }

        /// <summary>Puts the user's secrets on a packet's USM, for encoding a request or decoding a reply.</summary>
        internal void SetSecrets(UserSecurityModel usm)
        {
            usm.SecurityName = new OctetString(_securityName);
            usm.Authentication = _authentication;
            usm.AuthenticationSecret.Set(new OctetString(_authenticationSecret ?? "").EncodeContent());
            usm.Privacy = _privacy;
            usm.PrivacySecret.Set(new OctetString(_privacySecret ?? "").EncodeContent());
        }

        /// <summary>A request packet for the discovered engine, its time moved on by the time since discovery.</summary>
        internal SnmpV3Packet NewPacket(Pdu pdu)
        {
            SnmpV3Packet packet = new SnmpV3Packet();
            SetSecrets(packet.USM);
            packet.USM.EngineId = _engineId;
            packet.USM.EngineBoots = _engineBoots;
            packet.USM.EngineTime = _engineTime + (int)(DateTime.UtcNow - _engineTimeTakenAt).TotalSeconds;
            packet.ContextEngineId = _engineId;
            packet.ScopedPdu = pdu;
            return packet;
        }
    }
}
