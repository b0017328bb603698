namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Base enrollment request that carries the main GUS address.
    /// </summary>
    public class InitializeEnrollmentRequest
    {
        /// <summary>
        /// The main GUS address used to download a client certificate.
        /// </summary>
        public string MainGusAddress { get; set; }
    }
}
