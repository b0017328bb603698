// Stand-in for the base library's SecureString extensions in Lantedor.Security; the maker's base libraries are not shipped.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Lantedor.Security
{
    public static class SecureStringExtensions
    {
        public static string ToUnsecureString(this SecureString value)
        {
            if (value == null)
            {
                return null;
            }

            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
