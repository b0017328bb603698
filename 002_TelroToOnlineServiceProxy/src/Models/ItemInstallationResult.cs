/*
 * Records one item's installation outcome: its key and type, its starting and update versions as
 * strings, its final state and its details.
 */
using System;
using System.Resources;
using System.Xml.Serialization;

using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class ItemInstallationResult
    {
        public string Key { get; set; }

        public string Type { get; set; }

        public string InitialVersion { get; set; }

        public string UpdateVersion { get; set; }

        public InstallationState State { get; set; }

        public string Details { get; set; }
    }
}
