using System;
using Lantedor.UnitAssistant.Interface.Exceptions;

namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Raised when the Unit Assistant settings cannot be read or written; ErrorCode tells why.
    /// </summary>
    public class UnitAssistantSettingException : UnitAssistantException
    {
        public UnitAssistantSettingException(UnitAssistantSettingErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        public UnitAssistantSettingException(string message, Exception innerException, UnitAssistantSettingErrorCode errorCode)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public UnitAssistantSettingErrorCode ErrorCode { get; }
    }
}
