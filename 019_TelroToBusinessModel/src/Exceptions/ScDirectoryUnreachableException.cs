using System;

namespace TelroTo.Business.Exceptions
{
    /// <summary>
    /// The Security Center directory cannot be reached.
    /// </summary>
    public class ScDirectoryUnreachableException : Exception
    {
        public ScDirectoryUnreachableException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
