using System.Collections.Generic;
using TelroTo.Business.Model.Products;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// Asks the online service for the updates valid for the given products.
    /// </summary>
    public class GetValidUpdatesRequest
    {
        public string SystemId { get; set; }

        public MachineInformation MachineInformation { get; set; }

        public IEnumerable<Product> Products { get; set; }

        public IEnumerable<Product> CompatibilityProducts { get; set; }
    }
}
