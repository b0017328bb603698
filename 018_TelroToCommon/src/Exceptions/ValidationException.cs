using System;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// A request or setting that was refused, with the error code to report.
    /// </summary>
    public class ValidationException : Exception
    {
        public ValidationException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
