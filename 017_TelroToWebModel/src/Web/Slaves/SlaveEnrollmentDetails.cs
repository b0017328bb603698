namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// Enrollment view of one slave, with both of its certificate thumbprints and its connection
    /// information.
    /// </summary>
    public class SlaveEnrollmentDetails
    {
        /// <summary>
        /// The ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The slave's enrollment state.
        /// </summary>
        public SlaveEnrollmentState EnrollmentState { get; set; }

        /// <summary>
        /// The certificate thumbprint as SHA-1.
        /// </summary>
        public string CertificateThumbprintSha1 { get; set; }

        /// <summary>
        /// The certificate thumbprint.
        /// </summary>
        public string CertificateThumbprintSha256 { get; set; }

        /// <summary>
        /// Indicate how the API connect with slave.
        /// </summary>
        public ConnectionState ConnectionState { get; set; }

        /// <summary>
        /// The connection to the GUS exists only if both endpoints are using the same certificate.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// The last time the Primary GUS communicated with the Slave.
        /// </summary>
        public string LastSync { get; set; }
    }
}
