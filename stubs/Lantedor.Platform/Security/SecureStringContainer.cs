// Stand-in for the host's Lantedor.Security.SecureStringContainer; the host is not shipped.
using System.Security;

namespace Lantedor.Security
{
    /// <summary>
    /// Carries a SecureString inside a routable.
    /// </summary>
    public class SecureStringContainer
    {
        public SecureStringContainer(SecureString value)
        {
            Value = value;
        }

        public SecureString Value { get; }

        public static implicit operator SecureStringContainer(SecureString value) => new SecureStringContainer(value);
    }
}
