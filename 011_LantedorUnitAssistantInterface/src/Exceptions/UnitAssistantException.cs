namespace Lantedor.UnitAssistant.Interface.Exceptions
{
    using System;

    /// <summary>
    /// General UnitAssistant client exception.
    /// </summary>
    public class UnitAssistantException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAssistantException"/> class.
        /// </summary>
        public UnitAssistantException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAssistantException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public UnitAssistantException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitAssistantException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. If the innerException parameter is not null, the
        /// current exception is raised in a catch block that handles the inner exception.
        /// </param>
        public UnitAssistantException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
