using System;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// The remote machine presented another certificate than the one pinned for it.
    /// </summary>
    public class CertificateMismatchException : Exception
    {
        public CertificateMismatchException(string message) : base(message)
        {
        }
    }
}
