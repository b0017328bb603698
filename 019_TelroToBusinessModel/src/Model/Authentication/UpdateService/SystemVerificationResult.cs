using System;

namespace TelroTo.Business.Model.Authentication.UpdateService
{
    /// <summary>
    /// Result of the last verification of the system with the online service.
    /// </summary>
    public class SystemVerificationResult
    {
        public bool IsSystemVerified { get; set; }

        public SystemVerificationErrorCodes ErrorCode { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
