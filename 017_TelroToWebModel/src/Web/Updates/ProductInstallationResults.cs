/*
 * Wraps a sequence of installation results that starts as an empty list, so readers see no entries
 * rather than null.
 */
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    public class ProductInstallationResults
    {
        /// <summary>
        /// List of ProductInstallationResult.
        /// </summary>
        public IEnumerable<ProductInstallationResult> ProductInstallationResultsList { get; set; } = new List<ProductInstallationResult>();
    }
}
