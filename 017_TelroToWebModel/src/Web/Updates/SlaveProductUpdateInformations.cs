namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Update selection for one slave, addressed by its string Id.
    /// </summary>
    public class SlaveProductUpdateInformations
    {
        /// <summary>
        /// Slave GUSId to install the updates.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Update informations for selected products to be installed.
        /// </summary>
        public ProductUpdateInformations ProductUpdateInformations { get; set; }
    }
}
