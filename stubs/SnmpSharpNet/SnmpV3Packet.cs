// Stand-in for SnmpSharpNet (not served here): an SNMPv3 message with the User-based Security Model (RFC 3412/3414): MD5 authentication and DES privacy.
using System;
using System.Linq;
using System.Security.Authentication;
using System.Threading;

namespace SnmpSharpNet
{
    public class SnmpV3Packet : SnmpPacket
    {
        private const int SecurityModelUsm = 3;
        private const byte FlagAuth = 0x01, FlagPriv = 0x02, FlagReportable = 0x04;
        private static int _lastMessageId = Environment.TickCount & 0x3FFFFFFF;

        public SnmpV3Packet()
        {
            USM = new UserSecurityModel();
            ScopedPdu = new Pdu(PduType.Get);
            ContextEngineId = new OctetString(new byte[0]);
            MessageId = Interlocked.Increment(ref _lastMessageId) & 0x7FFFFFFF;
        }

        public UserSecurityModel USM { get; private set; }

        public Pdu ScopedPdu { get; internal set; }

        /// <summary>The PDU inside the scoped PDU.</summary>
        public Pdu Pdu
        {
            get { return ScopedPdu; }
        }

        internal int MessageId { get; private set; }

        internal OctetString ContextEngineId { get; set; }

        /// <summary>
        /// Reads the security header of a message without checking or decrypting it, so the user
        /// and engine id can pick the secrets before decode.
        /// </summary>
        public UserSecurityModel GetUSM(byte[] buffer, int length)
        {
            UserSecurityModel usm = new UserSecurityModel();
            int digestOffset;
            byte flags;
            ReadHeader(buffer, length, usm, out flags, out digestOffset);
            return usm;
        }

        /// <summary>
        /// Decodes a message, checking its digest and decrypting it as its flags say, with the
        /// secrets set on USM. A wrong digest throws AuthenticationException.
        /// </summary>
        public override void decode(byte[] buffer, int length)
        {
            int digestOffset;
            byte flags;
            int pos = ReadHeader(buffer, length, USM, out flags, out digestOffset);
            if ((flags & FlagAuth) != 0)
            {
                byte[] copy = Ber.Slice(buffer, 0, length);
                Array.Clear(copy, digestOffset, USM.AuthenticationParameters.Length);
                if (!UsmCrypto.Authenticate(USM.AuthenticationKey(), copy).SequenceEqual(USM.AuthenticationParameters))
                {
                    throw new AuthenticationException("SNMPv3: the message digest does not match");
                }
            }
            byte[] scoped = buffer;
            int end = length;
            if ((flags & FlagPriv) != 0)
            {
                scoped = UsmCrypto.Des(false, USM.PrivacyKey(), USM.PrivacyParameters, Ber.ReadOctets(buffer, ref pos, length));
                pos = 0;
                end = scoped.Length;
            }
            int stop = Ber.Enter(scoped, ref pos, end, Ber.Sequence);
            ContextEngineId = new OctetString(Ber.ReadOctets(scoped, ref pos, stop));
            Ber.ReadOctets(scoped, ref pos, stop);
            ScopedPdu = Pdu.Decode(scoped, ref pos, stop);
        }

        /// <summary>
        /// Encodes the message at the security level USM has (authentication, then privacy on top);
        /// Get and Set PDUs are marked reportable.
        /// </summary>
        internal byte[] encode()
        {
            bool auth = USM.Authentication != AuthenticationDigests.None;
            bool priv = auth && USM.Privacy != PrivacyProtocols.None;
            byte flags = (byte)((auth ? FlagAuth : 0) | (priv ? FlagPriv : 0) | (ScopedPdu.Type == PduType.Get || ScopedPdu.Type == PduType.Set ? FlagReportable : 0));
            byte[] data = Ber.Tlv(Ber.Sequence, ContextEngineId.Encode(), new OctetString("").Encode(), ScopedPdu.Encode());
            USM.AuthenticationParameters = new byte[auth ? 12 : 0];
            USM.PrivacyParameters = new byte[0];
            if (priv)
            {
                USM.PrivacyParameters = UsmCrypto.NewSalt(USM.EngineBoots);
                data = Ber.Tlv(Ber.Octets, UsmCrypto.Des(true, USM.PrivacyKey(), USM.PrivacyParameters, data));
            }
            byte[] head = Ber.Concat(Ber.Int(3), Ber.Tlv(Ber.Sequence, Ber.Int(MessageId), Ber.Int(65507), Ber.Tlv(Ber.Octets, new[] { flags }), Ber.Int(SecurityModelUsm)));
            int digestOffset;
            byte[] usm = USM.Encode(out digestOffset);
            byte[] body = Ber.Concat(head, Ber.Tlv(Ber.Octets, usm), data);
            byte[] message = Ber.Tlv(Ber.Sequence, body);
            if (auth)
            {
                digestOffset += Ber.HeaderLength(body.Length) + head.Length + Ber.HeaderLength(usm.Length);
                byte[] digest = UsmCrypto.Authenticate(USM.AuthenticationKey(), message);
                Buffer.BlockCopy(digest, 0, message, digestOffset, digest.Length);
            }
            return message;
        }

        /// <summary>Reads version, global data and security parameters; returns the position of the message data.</summary>
        private int ReadHeader(byte[] buffer, int length, UserSecurityModel usm, out byte flags, out int digestOffset)
        {
            int pos = 0;
            int end = Ber.Enter(buffer, ref pos, length, Ber.Sequence);
            if (Ber.ReadInt(buffer, ref pos, end) != 3)
            {
                throw new FormatException("SNMP: the message is not of version 3");
            }
            int globalEnd = Ber.Enter(buffer, ref pos, end, Ber.Sequence);
            MessageId = (int)Ber.ReadInt(buffer, ref pos, globalEnd);
            Ber.ReadInt(buffer, ref pos, globalEnd);
            byte[] flagBytes = Ber.ReadOctets(buffer, ref pos, globalEnd);
            flags = flagBytes.Length == 1 ? flagBytes[0] : (byte)0;
            if (Ber.ReadInt(buffer, ref pos, globalEnd) != SecurityModelUsm)
            {
                throw new FormatException("SNMPv3: only the User-based Security Model is supported");
            }
            pos = globalEnd;
            int usmEnd = Ber.Enter(buffer, ref pos, end, Ber.Octets);
            usm.Decode(buffer, ref pos, usmEnd, out digestOffset);
            return pos;
        }
    }
}
