// Stand-in for SnmpSharpNet (not served here): the SNMP INTEGER (Integer32) value.
using System.Globalization;

namespace SnmpSharpNet
{
    public class Integer32 : AsnType
    {
        private readonly int _value;

        public Integer32(int value)
        {
            Type = SnmpConstants.SMI_INTEGER;
            _value = value;
        }

        internal override byte[] EncodeContent()
        {
            return Ber.Signed(_value);
        }

        public override string ToString()
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
