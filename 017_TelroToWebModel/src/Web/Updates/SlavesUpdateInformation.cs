using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Updates
{
    /// <summary>
    /// Per-slave update selections, with optional master data that may be null.
    /// </summary>
    public class SlavesUpdateInformation
    {
        /// <summary>
        /// List of Slaves update information for selected products to be installed.
        /// </summary>
        public List<SlaveProductUpdateInformations> SlaveProductUpdateInformations { get; set; }

        /// <summary>
        /// Optional master additional information associated to the product update.
        /// </summary>
        public Dictionary<string, string> MasterAdditionalInformation { get; set;}
    }
}
