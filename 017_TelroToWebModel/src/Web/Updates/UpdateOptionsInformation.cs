namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Pairs the options a user must supply for an install with the message that explains why they
    /// are needed.
    /// </summary>
    public class UpdateOptionsInformation
    {
        /// <summary>
        /// Options required to complete to installation of the product.
        /// </summary>
        public UpdateOptions Options { get; set; }

        /// <summary>
        /// Detailed information as to why the options should be provided.
        /// </summary>
        public string Message { get; set; }
    }
}
