using System;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// The remote machine refused this machine's certificate: it expects another one.
    /// </summary>
    public class CertificateMismatchException : Exception
    {
        public CertificateMismatchException(string message) : base(message)
        {
        }

        /// <summary>
        /// SHA-256 thumbprint of the certificate the remote machine expects from this one.
        /// </summary>
        public string ExpectedThumbprintSha256 { get; set; }
    }
}
