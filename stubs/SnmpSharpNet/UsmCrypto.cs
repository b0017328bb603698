// Stand-in for SnmpSharpNet (not served here): the SNMPv3 USM cryptography of RFC 3414 for MD5 and DES (key localisation, HMAC-MD5-96, DES-CBC).
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace SnmpSharpNet
{
    internal static class UsmCrypto
    {
        private static int _saltCounter = Environment.TickCount;

        /// <summary>
        /// Password to localized key (RFC 3414 A.2.1): MD5 over one megabyte of the repeated
        /// password gives Ku, then MD5(Ku | engineID | Ku).
        /// </summary>
        internal static byte[] LocalizeKey(byte[] password, byte[] engineId)
        {
            if (password.Length == 0)
            {
                throw new ArgumentException("SNMPv3: an empty USM secret has no key");
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] chunk = new byte[64];
                int index = 0;
                for (int count = 0; count < 1048576; count += 64)
                {
                    for (int i = 0; i < 64; i++)
                    {
                        chunk[i] = password[index++ % password.Length];
                    }
                    md5.TransformBlock(chunk, 0, 64, null, 0);
                }
                md5.TransformFinalBlock(chunk, 0, 0);
                byte[] ku = md5.Hash;
                return MD5.Create().ComputeHash(ku.Concat(engineId).Concat(ku).ToArray());
            }
        }

        /// <summary>HMAC-MD5-96: the first 12 bytes of HMAC-MD5 over the whole message.</summary>
        internal static byte[] Authenticate(byte[] key, byte[] message)
        {
            using (HMACMD5 hmac = new HMACMD5(key))
            {
                return hmac.ComputeHash(message).Take(12).ToArray();
            }
        }

        /// <summary>Salt for DES privacy: engine boots then a local counter, 4 bytes each.</summary>
        internal static byte[] NewSalt(int engineBoots)
        {
            int counter = Interlocked.Increment(ref _saltCounter);
            byte[] salt = new byte[8];
            for (int i = 0; i < 4; i++)
            {
                salt[i] = (byte)(engineBoots >> (24 - 8 * i));
                salt[4 + i] = (byte)(counter >> (24 - 8 * i));
            }
            return salt;
        }

        /// <summary>
        /// DES-CBC of RFC 3414 8.1.1: key is the first 8 bytes of the localized key, IV is its last
        /// 8 bytes XOR the salt; the data is padded to whole blocks.
        /// </summary>
        internal static byte[] Des(bool encrypt, byte[] localizedKey, byte[] salt, byte[] data)
        {
            if (salt.Length != 8 || data.Length % 8 != 0 && !encrypt)
            {
                throw new CryptographicException("SNMPv3: bad DES privacy parameters");
            }
            byte[] iv = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                iv[i] = (byte)(localizedKey[8 + i] ^ salt[i]);
            }
            byte[] padded = new byte[(data.Length + 7) / 8 * 8];
            Buffer.BlockCopy(data, 0, padded, 0, data.Length);
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.None;
                byte[] key = localizedKey.Take(8).ToArray();
                using (ICryptoTransform transform = encrypt ? des.CreateEncryptor(key, iv) : des.CreateDecryptor(key, iv))
                {
                    return transform.TransformFinalBlock(padded, 0, padded.Length);
                }
            }
        }
    }
}
