using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// The GUS password or enrollment is already initialized.
    /// </summary>
    public class AlreadyInitializedException : Exception
    {
        public AlreadyInitializedException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
