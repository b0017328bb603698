// Stand-in for SnmpSharpNet (not served here): the SNMP OCTET STRING value, also used for communities, user names, engine ids and secrets.
using System;
using System.Linq;
using System.Text;

namespace SnmpSharpNet
{
    public class OctetString : AsnType
    {
        private byte[] _data;

        public OctetString(string value)
            : this(Encoding.UTF8.GetBytes(value ?? ""))
        {
        }

        public OctetString(byte[] data)
            : this(data, SnmpConstants.SMI_STRING)
        {
        }

        internal OctetString(byte[] data, byte type)
        {
            Type = type;
            _data = data ?? new byte[0];
        }

        public int Length
        {
            get { return _data.Length; }
        }

        public void Set(byte[] data)
        {
            _data = data ?? new byte[0];
        }

        public static explicit operator byte[](OctetString value)
        {
            return value._data;
        }

        internal override byte[] EncodeContent()
        {
            return _data;
        }

        public override bool Equals(object obj)
        {
            OctetString other = obj as OctetString;
            return other != null && _data.SequenceEqual(other._data);
        }

        public override int GetHashCode()
        {
            return _data.Length == 0 ? 0 : _data[0] | (_data.Length << 8);
        }

        /// <summary>Text when every byte is printable, otherwise hex bytes separated by spaces.</summary>
        public override string ToString()
        {
            if (_data.All(b => b >= 0x20 || b == '\r' || b == '\n' || b == '\t'))
            {
                try
                {
                    return new UTF8Encoding(false, true).GetString(_data);
                }
                catch (ArgumentException)
                {
                }
            }
            return BitConverter.ToString(_data).Replace('-', ' ');
        }
    }
}
