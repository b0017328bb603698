// Stand-in for the base library's Lantedor.Security.Cryptography.DpapiEncryptor; the maker's base libraries are not shipped.
namespace Lantedor.Security.Cryptography
{
    public static class DpapiEncryptor
    {
        public static string Encrypt(string value) => value;

        public static string Decrypt(string value) => value;
    }
}
