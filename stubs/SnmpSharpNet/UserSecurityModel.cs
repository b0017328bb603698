// Stand-in for SnmpSharpNet (not served here): the SNMPv3 User-based Security Model header (RFC 3414) of one message, with the user's secrets.
using System.Security.Authentication;

namespace SnmpSharpNet
{
    /// <summary>
    /// Engine id, boots, time and user name as the message carries them. The secrets are the
    /// user's passwords; the keys are localized to the message's engine id when the message is
    /// encoded or decoded.
    /// </summary>
    public class UserSecurityModel
    {
        public UserSecurityModel()
        {
            EngineId = new OctetString(new byte[0]);
            SecurityName = new OctetString(new byte[0]);
            AuthenticationSecret = new OctetString(new byte[0]);
            PrivacySecret = new OctetString(new byte[0]);
            AuthenticationParameters = new byte[0];
            PrivacyParameters = new byte[0];
        }

        public OctetString EngineId { get; internal set; }

        public OctetString SecurityName { get; internal set; }

        public AuthenticationDigests Authentication { get; set; }

        public PrivacyProtocols Privacy { get; set; }

        public OctetString AuthenticationSecret { get; private set; }

        public OctetString PrivacySecret { get; private set; }

        internal int EngineBoots { get; set; }

        internal int EngineTime { get; set; }

        internal byte[] AuthenticationParameters { get; set; }

        internal byte[] PrivacyParameters { get; set; }

        /// <summary>The authentication key localized to EngineId.</summary>
        internal byte[] AuthenticationKey()
        {
            if (Authentication == AuthenticationDigests.None)
            {
                throw new AuthenticationException("SNMPv3: the message is authenticated but the user has no authentication secret");
            }
            return UsmCrypto.LocalizeKey((byte[])AuthenticationSecret, (byte[])EngineId);
        }

        /// <summary>The privacy key localized to EngineId (derived with the MD5 of the authentication protocol).</summary>
        internal byte[] PrivacyKey()
        {
            if (Privacy == PrivacyProtocols.None)
            {
                throw new AuthenticationException("SNMPv3: the message is encrypted but the user has no privacy secret");
            }
            return UsmCrypto.LocalizeKey((byte[])PrivacySecret, (byte[])EngineId);
        }

        /// <summary>
        /// The UsmSecurityParameters sequence, with 12 zero bytes in place of the digest when the
        /// message is authenticated; digestOffset is where they sit in the returned bytes.
        /// </summary>
        internal byte[] Encode(out int digestOffset)
        {
            byte[] head = Ber.Concat(EngineId.Encode(), Ber.Int(EngineBoots), Ber.Int(EngineTime), SecurityName.Encode());
            byte[] digest = Ber.Tlv(Ber.Octets, AuthenticationParameters);
            byte[] body = Ber.Concat(head, digest, Ber.Tlv(Ber.Octets, PrivacyParameters));
            digestOffset = Ber.HeaderLength(body.Length) + head.Length + Ber.HeaderLength(AuthenticationParameters.Length);
            return Ber.Tlv(Ber.Sequence, body);
        }

        /// <summary>Reads the UsmSecurityParameters sequence; digestOffset is where the digest sits in the buffer.</summary>
        internal void Decode(byte[] buffer, ref int pos, int end, out int digestOffset)
        {
            int stop = Ber.Enter(buffer, ref pos, end, Ber.Sequence);
            EngineId = new OctetString(Ber.ReadOctets(buffer, ref pos, stop));
            EngineBoots = (int)Ber.ReadInt(buffer, ref pos, stop);
            EngineTime = (int)Ber.ReadInt(buffer, ref pos, stop);
            SecurityName = new OctetString(Ber.ReadOctets(buffer, ref pos, stop));
            AuthenticationParameters = Ber.ReadOctets(buffer, ref pos, stop);
            digestOffset = pos - AuthenticationParameters.Length;
            PrivacyParameters = Ber.ReadOctets(buffer, ref pos, stop);
            pos = stop;
        }
    }
}
