// Stand-in for SnmpSharpNet (not served here): the PDU kinds, valued as their BER tags.
namespace SnmpSharpNet
{
    public enum PduType : byte
    {
        Get = 0xA0,
        Response = 0xA2,
        Set = 0xA3,
        Trap = 0xA4,
        V2Trap = 0xA7,
        Report = 0xA8
    }
}
