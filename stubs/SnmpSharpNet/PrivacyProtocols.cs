// Stand-in for SnmpSharpNet (not served here): the SNMPv3 USM privacy protocols AlbeLix uses.
namespace SnmpSharpNet
{
    public enum PrivacyProtocols
    {
        None,
        DES
    }
}
