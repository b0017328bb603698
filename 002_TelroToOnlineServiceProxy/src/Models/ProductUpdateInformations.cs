using System.Collections.Generic;
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Install tells whether the listed products should be installed.
    /// </summary>
    public class ProductUpdateInformations
    {
        public bool Install { get; set; }
        public List<ProductUpdateInformation> ProductUpdateInformation { get; set; }
    }
}
