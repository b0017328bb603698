// Stand-in for the base library's Lantedor.Security.Cryptography.AesEncryptor; the maker's base libraries are not shipped.
namespace Lantedor.Security.Cryptography
{
    public class AesEncryptor
    {
        public static AesEncryptor Default { get; } = new AesEncryptor();

        public string Decrypt(string value) => value;
    }
}
