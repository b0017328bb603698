/*
 * Forms an update query: the Security Center system id, machine details, installed products and
 * whether Security Center updates are included.
 */
using TelroTo.OnlineServiceProxy.Models;
using System.Collections.Generic;
using TelroTo.OnlineServiceProxy.Models.Products;

namespace TelroTo.OnlineServiceProxy.Models.Updates
{
    public class UpdateRequest
    {
        public string SecurityCenterSystemId { get; set; }
        public MachineInformation MachineInformation { get; set; }
        public IEnumerable<Product> Products { get; set; }
        public bool IncludeSecurityCenterUpdates { get; set; }
    }
}
