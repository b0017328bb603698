// Stand-in for SnmpSharpNet (not served here): the BER (X.690) encoding and decoding rules that the SNMP messages use.
using System;
using System.IO;

namespace SnmpSharpNet
{
    /// <summary>
    /// Tag-length-value helpers. Decoding works on a buffer with a position and an end, so nested
    /// values are read in place; every read checks that it stays inside its end.
    /// </summary>
    internal static class Ber
    {
        internal const byte Integer = 0x02;
        internal const byte Octets = 0x04;
        internal const byte Sequence = 0x30;

        internal static byte[] Tlv(byte tag, params byte[][] parts)
        {
            byte[] content = Concat(parts);
            int length = content.Length;
            MemoryStream stream = new MemoryStream(length + 6);
            stream.WriteByte(tag);
            if (length < 0x80)
            {
                stream.WriteByte((byte)length);
            }
            else
            {
                int count = HeaderLength(length) - 2;
                stream.WriteByte((byte)(0x80 | count));
                for (int i = count - 1; i >= 0; i--)
                {
                    stream.WriteByte((byte)(length >> (8 * i)));
                }
            }
            stream.Write(content, 0, length);
            return stream.ToArray();
        }

        internal static byte[] Concat(params byte[][] parts)
        {
            MemoryStream stream = new MemoryStream();
            foreach (byte[] part in parts)
            {
                stream.Write(part, 0, part.Length);
            }
            return stream.ToArray();
        }

        /// <summary>Bytes taken by the tag and length in front of content of this length.</summary>
        internal static int HeaderLength(int contentLength)
        {
            if (contentLength < 0x80) return 2;
            if (contentLength <= 0xFF) return 3;
            if (contentLength <= 0xFFFF) return 4;
            return contentLength <= 0xFFFFFF ? 5 : 6;
        }

        internal static byte[] Int(long value)
        {
            return Tlv(Integer, Signed(value));
        }

        /// <summary>Shortest two's-complement form of the value.</summary>
        internal static byte[] Signed(long value)
        {
            byte[] bytes = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                bytes[7 - i] = (byte)(value >> (8 * i));
            }
            int start = 0;
            while (start < 7 && ((bytes[start] == 0 && (bytes[start + 1] & 0x80) == 0) || (bytes[start] == 0xFF && (bytes[start + 1] & 0x80) != 0)))
            {
                start++;
            }
            return Slice(bytes, start, 8 - start);
        }

        /// <summary>Shortest unsigned form, with a leading zero when the top bit is set.</summary>
        internal static byte[] Unsigned(ulong value)
        {
            byte[] bytes = new byte[9];
            for (int i = 0; i < 8; i++)
            {
                bytes[8 - i] = (byte)(value >> (8 * i));
            }
            int start = 0;
            while (start < 8 && bytes[start] == 0 && (bytes[start + 1] & 0x80) == 0)
            {
                start++;
            }
            return Slice(bytes, start, 9 - start);
        }

        /// <summary>Reads a tag and length at pos and moves pos to the content; returns the content length.</summary>
        internal static int ReadHeader(byte[] buffer, ref int pos, int end, out byte tag)
        {
            if (pos + 2 > end)
            {
                throw new FormatException("BER: truncated header");
            }
            tag = buffer[pos++];
            int length = buffer[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                // Only the definite long form with one to three length bytes is read here; the
                // indefinite form (count 0) and length fields of four or more bytes, which X.690
                // also defines, throw FormatException instead.
                if (count == 0 || count > 3 || pos + count > end)
                {
                    throw new FormatException("BER: unsupported length");
                }
                length = 0;
                for (int i = 0; i < count; i++)
                {
                    length = (length << 8) | buffer[pos++];
                }
            }
            if (pos + length > end)
            {
                throw new FormatException("BER: length beyond the data");
            }
            return length;
        }

        internal static int ReadHeader(byte[] buffer, ref int pos, int end, byte expected)
        {
            byte tag;
            int length = ReadHeader(buffer, ref pos, end, out tag);
            if (tag != expected)
            {
                throw new FormatException(string.Format("BER: tag 0x{0:X2} found where 0x{1:X2} was expected", tag, expected));
            }
            return length;
        }

        /// <summary>Reads the header of a constructed value; pos moves to its content and the content's end is returned.</summary>
        internal static int Enter(byte[] buffer, ref int pos, int end, byte expected)
        {
            int length = ReadHeader(buffer, ref pos, end, expected);
            return pos + length;
        }

        internal static long ReadInt(byte[] buffer, ref int pos, int end)
        {
            int length = ReadHeader(buffer, ref pos, end, Integer);
            long value = ToSigned(buffer, pos, length);
            pos += length;
            return value;
        }

        internal static byte[] ReadOctets(byte[] buffer, ref int pos, int end)
        {
            int length = ReadHeader(buffer, ref pos, end, Octets);
            pos += length;
            return Slice(buffer, pos - length, length);
        }

        internal static void Skip(byte[] buffer, ref int pos, int end)
        {
            byte tag;
            int length = ReadHeader(buffer, ref pos, end, out tag);
            pos += length;
        }

        internal static long ToSigned(byte[] buffer, int pos, int length)
        {
            // X.690 puts no upper limit on an INTEGER's content length, but this reader takes at
            // most eight bytes and throws on a longer one.
            if (length < 1 || length > 8)
            {
                throw new FormatException("BER: bad integer length");
            }
            long value = (buffer[pos] & 0x80) != 0 ? -1 : 0;
            for (int i = 0; i < length; i++)
            {
                value = (value << 8) | buffer[pos + i];
            }
            return value;
        }

        internal static ulong ToUnsigned(byte[] buffer, int pos, int length)
        {
            if (length < 1 || length > 9)
            {
                throw new FormatException("BER: bad unsigned length");
            }
            ulong value = 0;
            for (int i = 0; i < length; i++)
            {
                value = (value << 8) | buffer[pos + i];
            }
            return value;
        }

        internal static byte[] Slice(byte[] buffer, int pos, int length)
        {
            byte[] result = new byte[length];
            Buffer.BlockCopy(buffer, pos, result, 0, length);
            return result;
        }
    }
}
