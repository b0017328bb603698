namespace TelroTo.Web.Model.Web.Authentication
{
    /// <summary>
    /// Result of system verification. The result is only positive when IsSystemVerified is true.
    /// </summary>
    public class SystemVerificationResult
    {
        /// <summary>
        /// Is the system verified and is it safe to run the insecure, development mode.
        /// </summary>
        public bool IsSystemVerified { get; set; }

        /// <summary>
        /// Message containing the details of the operation.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The TimeStamp of when the operation was done.
        /// </summary>
        public string Timestamp { get; set; }
    }
}
