/*
 * Configuration sent by the master inside SetConfigurationMessage, mapped member by member to the
 * domain MasterConfiguration.
 */
using System.Collections.Generic;

namespace TelroTo.Business.SignalRProxy.Models
{
    public enum CollectionPolicy
    {
        /// <summary>
        /// Zero value, so Off is kept when the JSON omits CollectionPolicy.
        /// </summary>
        Off,
        Anonymous,
        On
    }

    public class MasterConfiguration
    {
        public string SystemId { get; set; }
        public CollectionPolicy CollectionPolicy { get; set; }
        public bool DisableAutoUpdate { get; set; }
        public bool DisableWebInterfaceExternally { get; set; } 
        public DownloadConfiguration DownloadConfiguration { get; set; }
        public LogConfiguration LogConfiguration { get; set; }
        public List<Proxy> Proxies { get; set; }
        public string HashedPassword { get; set; }
    }
}
