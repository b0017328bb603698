/*
 * Request for available updates: system id, machine details, installed products, whether to
 * include Security Center updates, and chosen update ids.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Products;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class GetUpdatesRequest
    {
        public string SecurityCenterSystemId { get; set; }

        public MachineInformation MachineInformation { get; set; }

        public IEnumerable<Product> Products { get; set; }

        public bool IncludeSecurityCenterUpdates { get; set; }

        /// <summary>
        /// Starts empty, so an unset value is sent as no ids rather than null.
        /// </summary>
        public IEnumerable<int> SelectedUpdateIds { get; set; } = Enumerable.Empty<int>();
    }
}
