// Stand-in for SnmpSharpNet (not served here): the SNMP OBJECT IDENTIFIER, written and read as dotted text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SnmpSharpNet
{
    public class Oid : AsnType
    {
        private readonly uint[] _ids;

        public Oid(string value)
            : this(value.Trim().TrimStart('.').Split('.').Select(s => uint.Parse(s, CultureInfo.InvariantCulture)).ToArray())
        {
        }

        private Oid(uint[] ids)
        {
            if (ids.Length < 2 || ids[0] > 2)
            {
                throw new FormatException("SNMP: an OID needs at least two ids and starts with 0, 1 or 2");
            }
            Type = SnmpConstants.SMI_OBJECTID;
            _ids = ids;
        }

        internal static Oid FromContent(byte[] buffer, int pos, int length)
        {
            List<uint> ids = new List<uint>();
            ulong value = 0;
            for (int i = pos; i < pos + length; i++)
            {
                value = (value << 7) | (uint)(buffer[i] & 0x7F);
                if ((buffer[i] & 0x80) != 0)
                {
                    continue;
                }
                if (ids.Count == 0)
                {
                    uint first = value < 80 ? (uint)value / 40 : 2;
                    ids.Add(first);
                    ids.Add((uint)value - first * 40);
                }
                else
                {
                    ids.Add((uint)value);
                }
                value = 0;
            }
            return new Oid(ids.ToArray());
        }

        internal override byte[] EncodeContent()
        {
            MemoryStream stream = new MemoryStream();
            WriteSubId(stream, _ids[0] * 40 + _ids[1]);
            for (int i = 2; i < _ids.Length; i++)
            {
                WriteSubId(stream, _ids[i]);
            }
            return stream.ToArray();
        }

        private static void WriteSubId(Stream stream, uint value)
        {
            for (int shift = 28; shift > 0; shift -= 7)
            {
                if (value >> shift != 0)
                {
                    stream.WriteByte((byte)(0x80 | ((value >> shift) & 0x7F)));
                }
            }
            stream.WriteByte((byte)(value & 0x7F));
        }

        public override string ToString()
        {
            return string.Join(".", _ids);
        }
    }
}
