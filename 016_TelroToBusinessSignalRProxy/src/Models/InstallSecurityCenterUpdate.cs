namespace TelroTo.Business.SignalRProxy.Models
{
    /// <summary>
    /// Special instructions for the installation of a Security Center update
    /// </summary>
    public class InstallSecurityCenterUpdate : InstallUpdate
    {
        /// <summary>
        /// Gets or sets the service user.
        /// </summary>
        /// <value>The service user.</value>
        public ServiceUser ServiceUser { get; set; }

        /// <summary>
        /// Gets or sets the collection policy.
        /// </summary>
        /// <value>The collection policy.</value>
        public CollectionPolicy? CollectionPolicy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable gus integration].
        /// </summary>
        /// <value><c>null</c> if [enable gus integration] contains no value, <c>true</c> if [enable gus integration]; otherwise, <c>false</c>.</value>
        public bool? EnableGusIntegration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow SQL server express upgrade].
        /// </summary>
        /// <value><c>true</c> if [allow SQL server express upgrade]; otherwise, <c>false</c>.</value>
        public bool AllowSqlServerExpressUpgrade { get; set; }
    }
}
