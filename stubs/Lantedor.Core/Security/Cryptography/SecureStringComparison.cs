// Stand-in for the base library's SecureString comparison in Lantedor.Security.Cryptography; the maker's base libraries are not shipped.
using System.Security;

namespace Lantedor.Security.Cryptography
{
    public static class SecureStringComparison
    {
        public static bool StringEquals(this SecureString value, SecureString other) => value.ToUnsecureString() == other.ToUnsecureString();
    }
}
