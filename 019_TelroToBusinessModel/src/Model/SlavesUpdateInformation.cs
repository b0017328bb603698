using System.Collections.Generic;
using TelroTo.Business.Model.ProductModels;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Products to update on each selected slave, with the additional information for the master.
    /// </summary>
    public class SlavesUpdateInformation
    {
        public List<SlaveProductUpdateInformations> SlaveProductUpdateInformations { get; set; }

        public Dictionary<string, string> MasterAdditionalInformation { get; set; }
    }
}
