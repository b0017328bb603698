// Stand-in for SnmpSharpNet (not served here): the unsigned 32-bit SNMP values Counter32, Gauge32 and TimeTicks.
using System.Globalization;

namespace SnmpSharpNet
{
    public class UInteger32 : AsnType
    {
        private readonly uint _value;

        internal UInteger32(byte type, uint value)
        {
            Type = type;
            _value = value;
        }

        internal override byte[] EncodeContent()
        {
            return Ber.Unsigned(_value);
        }

        public override string ToString()
        {
            return _value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
