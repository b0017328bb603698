using System;

using TelroTo.Common.Exceptions.Faults;

namespace TelroTo.Common.Exceptions
{
    /// <summary>
    /// A failure carrying the fault to report to the user.
    /// </summary>
    public class CustomException : Exception
    {
        public CustomException(string message, CustomFault fault) : base(message)
        {
            Fault = fault;
        }

        public CustomFault Fault { get; }
    }
}
