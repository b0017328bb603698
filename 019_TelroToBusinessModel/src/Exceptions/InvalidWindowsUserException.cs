using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// The Windows user given is not valid on this machine.
    /// </summary>
    public class InvalidWindowsUserException : Exception
    {
        public InvalidWindowsUserException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
