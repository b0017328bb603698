// Stand-in for SnmpSharpNet (not served here): an SNMPv1 message with a Get/Set/Response PDU.
namespace SnmpSharpNet
{
    public class SnmpV1Packet : SnmpCommunityPacket
    {
        public SnmpV1Packet()
            : base(SnmpVersion.Ver1)
        {
        }
    }
}
