using System;

namespace TelroTo.Business.Authentication.Exceptions
{
    /// <summary>
    /// The current password given is wrong.
    /// </summary>
    public class WrongPasswordException : Exception
    {
        public WrongPasswordException(string message) : base(message)
        {
        }
    }
}
