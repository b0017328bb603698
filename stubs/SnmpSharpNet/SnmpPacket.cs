// Stand-in for SnmpSharpNet (not served here): the base of the SNMP messages, with the version peek a trap receiver uses first.
using System;

namespace SnmpSharpNet
{
    public abstract class SnmpPacket
    {
        /// <summary>
        /// The version number at the head of a message (see SnmpVersion), or -1 when the bytes are
        /// not an SNMP message.
        /// </summary>
        public static int GetProtocolVersion(byte[] buffer, int bufferLength)
        {
            try
            {
                int pos = 0;
                int end = Ber.Enter(buffer, ref pos, bufferLength, Ber.Sequence);
                return (int)Ber.ReadInt(buffer, ref pos, end);
            }
            catch (FormatException)
            {
                return -1;
            }
        }

        public abstract void decode(byte[] buffer, int length);

        /// <summary>Reads the version and community of a v1/v2c message; pos ends at the PDU.</summary>
        internal static OctetString DecodeCommunityHeader(byte[] buffer, int length, SnmpVersion version, out int pos, out int end)
        {
            pos = 0;
            end = Ber.Enter(buffer, ref pos, length, Ber.Sequence);
            if (Ber.ReadInt(buffer, ref pos, end) != (int)version)
            {
                throw new FormatException("SNMP: the message is not of version " + version);
            }
            return new OctetString(Ber.ReadOctets(buffer, ref pos, end));
        }
    }
}
