/*
 * Groups the settings a master sends in a SetConfigurationMessage: system id, collection policy,
 * auto-update and external web access switches, download and log locations, proxies and a hashed
 * password.
 */
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// Configuration the master applies to its slaves.
    /// </summary>
    public class MasterConfiguration
    {
        public string SystemId { get; set; }

        public CollectionPolicy CollectionPolicy { get; set; }

        public bool DisableAutoUpdate { get; set; }

        public bool DisableWebInterfaceExternally { get; set; }

        public DownloadConfiguration DownloadConfiguration { get; set; }

        public LogConfiguration LogConfiguration { get; set; }

        /// <summary>
        /// Proxies has no default, so it stays null unless set.
        /// </summary>
        public List<Proxy> Proxies { get; set; }

        public string HashedPassword { get; set; }
    }
}
