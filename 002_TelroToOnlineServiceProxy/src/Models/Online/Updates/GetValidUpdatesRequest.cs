/*
 * Request for valid updates that lists installed products separately from the products used for
 * compatibility checks.
 */
using System.Collections.Generic;
using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class GetValidUpdatesRequest
    {
        public string SystemId { get; set; }

        public MachineInformation MachineInformation { get; set; }

        public IEnumerable<Product> Products { get; set; }

        public IEnumerable<Product> CompatibilityProducts { get; set; }
    }
}
