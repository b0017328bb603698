using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// One batch of installation states. Timestamp is kept as a string so that it can be adjusted
    /// afterwards.
    /// </summary>
    public class ProductInstallationResult
    {
        /// <summary>
        /// Timestamp for returning the results, setting as string just for TimeStamp correction later on.
        /// </summary>
        public string Timestamp { get; set; }

        /// <summary>
        /// List of ProductInstallationState
        /// </summary>
        public IEnumerable<ProductInstallationState> ProductInstallationStates { get; set; }

        /// <summary>
        /// Download only flag.
        /// </summary>
        public bool IsDownloadOnly { get; set; }
    }
}
