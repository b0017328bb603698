// Stand-in for SnmpSharpNet (not served here): the SNMP protocol versions, valued as the version number on the wire.
namespace SnmpSharpNet
{
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2 = 1,
        Ver3 = 3
    }
}
