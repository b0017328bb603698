using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// The Config Tool user given cannot log on to the Security Center directory.
    /// </summary>
    public class InvalidConfigToolUserException : Exception
    {
        public InvalidConfigToolUserException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
