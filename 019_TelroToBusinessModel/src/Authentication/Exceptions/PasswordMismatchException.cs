using System;

namespace TelroTo.Business.Authentication.Exceptions
{
    /// <summary>
    /// The new password and its confirmation differ.
    /// </summary>
    public class PasswordMismatchException : Exception
    {
        public PasswordMismatchException(string message) : base(message)
        {
        }
    }
}
