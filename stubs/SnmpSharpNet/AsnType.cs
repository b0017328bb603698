// Stand-in for SnmpSharpNet (not served here): the base of every SNMP value (SMI type) that a variable binding carries.
using System;

namespace SnmpSharpNet
{
    /// <summary>
    /// An SNMP value; Type is its BER tag (see SnmpConstants.GetTypeName).
    /// </summary>
    public abstract class AsnType
    {
        public byte Type { get; protected set; }

        internal abstract byte[] EncodeContent();

        internal byte[] Encode()
        {
            return Ber.Tlv(Type, EncodeContent());
        }

        /// <summary>Reads one value at pos and moves pos past it.</summary>
        internal static AsnType Decode(byte[] buffer, ref int pos, int end)
        {
            byte tag;
            int length = Ber.ReadHeader(buffer, ref pos, end, out tag);
            int start = pos;
            pos += length;
            switch (tag)
            {
                case SnmpConstants.SMI_INTEGER:
                    return new Integer32((int)Ber.ToSigned(buffer, start, length));
                case SnmpConstants.SMI_STRING:
                case SnmpConstants.SMI_OPAQUE:
                    return new OctetString(Ber.Slice(buffer, start, length), tag);
                case SnmpConstants.SMI_NULL:
                    return new Null();
                case SnmpConstants.SMI_OBJECTID:
                    return Oid.FromContent(buffer, start, length);
                case SnmpConstants.SMI_IPADDRESS:
                    return new IpAddress(Ber.Slice(buffer, start, length));
                case SnmpConstants.SMI_COUNTER32:
                case SnmpConstants.SMI_GAUGE32:
                case SnmpConstants.SMI_TIMETICKS:
                    return new UInteger32(tag, (uint)Ber.ToUnsigned(buffer, start, length));
                case SnmpConstants.SMI_COUNTER64:
                    return new Counter64(Ber.ToUnsigned(buffer, start, length));
                case SnmpConstants.SMI_NOSUCHOBJECT:
                case SnmpConstants.SMI_NOSUCHINSTANCE:
                case SnmpConstants.SMI_ENDOFMIBVIEW:
                    return new V2Error(tag);
                default:
                    throw new FormatException(string.Format("SNMP: unknown value type 0x{0:X2}", tag));
            }
        }
    }
}
