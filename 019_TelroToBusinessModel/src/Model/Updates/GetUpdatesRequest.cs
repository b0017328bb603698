using System.Collections.Generic;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Asks the online service for the updates of the given products.
    /// </summary>
    public class GetUpdatesRequest
    {
        public string SecurityCenterSystemId { get; set; }

        public MachineInformation MachineInformation { get; set; }

        public IEnumerable<Product> Products { get; set; }

        public bool IncludeSecurityCenterUpdates { get; set; }

        public IEnumerable<int> SelectedUpdateIds { get; set; }
    }
}
