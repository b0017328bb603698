// Stand-in for the USM peer record AlbeLix imports from SnmpSharpNet (not served here): one SNMPv3 user a trap receiver accepts, with its secrets.
namespace SnmpSharpNet
{
    public class USMPeer
    {
        private readonly OctetString _engineId;
        private readonly OctetString _securityName;

        /// <summary>engineId may be null: the peer then matches its user name on any engine.</summary>
        public USMPeer(OctetString engineId, OctetString securityName, AuthenticationDigests authenticationType, OctetString authenticationSecret, PrivacyProtocols privacyType, OctetString privacySecret)
        {
            _engineId = engineId;
            _securityName = securityName;
            AuthenticationType = authenticationType;
            AuthenticationSecret = authenticationSecret;
            PrivacyType = privacyType;
            PrivacySecret = privacySecret;
        }

        public AuthenticationDigests AuthenticationType { get; private set; }

        public OctetString AuthenticationSecret { get; private set; }

        public PrivacyProtocols PrivacyType { get; private set; }

        public OctetString PrivacySecret { get; private set; }

        public bool IsMatch(OctetString engineId, OctetString securityName)
        {
            return _engineId != null && _engineId.Equals(engineId) && IsMatch(securityName);
        }

        public bool IsMatch(OctetString securityName)
        {
            return _securityName.Equals(securityName);
        }
    }
}
