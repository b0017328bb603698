// Stand-in for SnmpSharpNet (not served here): the SNMPv3 USM authentication protocols AlbeLix uses.
namespace SnmpSharpNet
{
    public enum AuthenticationDigests
    {
        None,
        MD5
    }
}
