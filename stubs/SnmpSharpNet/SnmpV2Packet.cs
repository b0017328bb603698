// Stand-in for SnmpSharpNet (not served here): an SNMPv2c message (Get/Set/Response or SNMPv2-Trap PDU).
namespace SnmpSharpNet
{
    public class SnmpV2Packet : SnmpCommunityPacket
    {
        public SnmpV2Packet()
            : base(SnmpVersion.Ver2)
        {
        }
    }
}
