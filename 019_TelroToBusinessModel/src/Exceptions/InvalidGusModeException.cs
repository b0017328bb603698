using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// The initialization asked does not fit the mode of the GUS (main, secondary or standalone).
    /// </summary>
    public class InvalidGusModeException : Exception
    {
        public InvalidGusModeException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
