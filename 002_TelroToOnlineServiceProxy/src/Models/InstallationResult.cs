/*
 * Gathers the per item installation results with a timestamp, a download only flag and the
 * installation logs as a single string.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Serialization;

using TelroTo.OnlineServiceProxy.Models;


namespace TelroTo.OnlineServiceProxy.Models
{
    public class InstallationResult
    {
        public List<ItemInstallationResult> ItemInstallationResults { get; set; }
        public DateTime Timestamp { get; set; }

        public bool IsDownloadOnly { get; set; }

        public string InstallationLogs { get; set; }
    }
}
