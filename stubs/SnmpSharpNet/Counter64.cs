// Stand-in for SnmpSharpNet (not served here): the SNMP Counter64 value.
using System.Globalization;

namespace SnmpSharpNet
{
    public class Counter64 : AsnType
    {
        private readonly ulong _value;

        /// <summary>
        /// Internal here; SnmpSharpNet's Counter64 constructors are public.
        /// </summary>
        internal Counter64(ulong value)
        {
            Type = SnmpConstants.SMI_COUNTER64;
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
