// Stand-in for SnmpSharpNet (not served here): an SNMPv1 trap message (version, community, Trap-PDU), as a receiver decodes it.
namespace SnmpSharpNet
{
    public class SnmpV1TrapPacket : SnmpPacket
    {
        public SnmpV1TrapPacket()
        {
            Community = new OctetString("");
            Pdu = new TrapPdu();
        }

        public OctetString Community { get; private set; }

        public TrapPdu Pdu { get; private set; }

        public override void decode(byte[] buffer, int length)
        {
            int pos, end;
            Community = DecodeCommunityHeader(buffer, length, SnmpVersion.Ver1, out pos, out end);
            Pdu = TrapPdu.Decode(buffer, ref pos, end);
        }
    }
}
