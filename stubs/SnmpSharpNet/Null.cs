// Stand-in for SnmpSharpNet (not served here): the SNMP NULL value, the placeholder of every binding in a Get request.
namespace SnmpSharpNet
{
    public class Null : AsnType
    {
        public Null()
        {
            Type = SnmpConstants.SMI_NULL;
        }

        internal override byte[] EncodeContent()
        {
            return new byte[0];
        }

        public override string ToString()
        {
            return "Null";
        }
    }
}
