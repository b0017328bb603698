// Stand-in for SnmpSharpNet (not served here): the SNMPv2 exception values noSuchObject, noSuchInstance and endOfMibView.
namespace SnmpSharpNet
{
    /// <summary>
    /// Stands in a reply binding whose OID the agent cannot serve. AlbeLix looks for the text
    /// "No-Such-Object" and treats such a value as empty.
    /// </summary>
    public class V2Error : AsnType
    {
        internal V2Error(byte type)
        {
            Type = type;
        }

        internal override byte[] EncodeContent()
        {
            return new byte[0];
        }

        public override string ToString()
        {
            switch (Type)
            {
                case SnmpConstants.SMI_NOSUCHOBJECT:
                    return "No-Such-Object";
                case SnmpConstants.SMI_NOSUCHINSTANCE:
                    return "No-Such-Instance";
                default:
                    return "End-of-MIB-View";
            }
        }
    }
}
