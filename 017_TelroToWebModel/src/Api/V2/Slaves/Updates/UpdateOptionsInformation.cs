namespace TelroTo.Web.Model.Api.V2.Slaves.Updates
{
    /// <summary>
    /// Options and reason, defined separately from the Web.Updates type that has the same name.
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
