/*
 * Master-side Security Center product. It adds features, mode and an optional server id.
 */
using System.Collections.Generic;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Models.Online.Products;

namespace TelroTo.OnlineServiceProxy.Models.Master.Products
{
    public class SecurityCenter : LantedorProduct
    {
        /// <summary>
        /// A sequence of feature names; the online SecurityCenter model holds this as one string.
        /// </summary>
        public IEnumerable<string> InstalledFeatures { get; set; }
        public SecurityCenterMode Mode { get; set; }

        public System.Guid? ServerId { get; set; }
    }
}
