// Stand-in for SnmpSharpNet (not served here): what SNMPv1 and SNMPv2c messages share (version, community, PDU).
namespace SnmpSharpNet
{
    public abstract class SnmpCommunityPacket : SnmpPacket
    {
        private readonly SnmpVersion _version;

        internal SnmpCommunityPacket(SnmpVersion version)
        {
            _version = version;
            Community = new OctetString("");
            Pdu = new Pdu(PduType.Get);
        }

        public OctetString Community { get; internal set; }

        public Pdu Pdu { get; internal set; }

        public override void decode(byte[] buffer, int length)
        {
            int pos, end;
            Community = DecodeCommunityHeader(buffer, length, _version, out pos, out end);
            Pdu = Pdu.Decode(buffer, ref pos, end);
        }

        /// <summary>
        /// Internal here, while SnmpSharpNet exposes packet encode publicly.
        /// </summary>
        internal byte[] encode()
        {
            return Ber.Tlv(Ber.Sequence, Ber.Int((int)_version), Community.Encode(), Pdu.Encode());
        }
    }
}
