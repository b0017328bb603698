namespace TelroTo.Web.Model.Web.Certificates
{
    /// <summary>
    /// Certificate name and thumbprint.
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Thumbprint
        /// </summary>
        public string Thumbprint { get; set; } 
    }
}
