/*
 * Installation outcome: a result for each item, a timestamp, whether the run was download-only,
 * and the collected logs.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class InstallationResult
    {
        public List<ItemInstallationResult> ItemInstallationResults { get; set; }
        public DateTime Timestamp { get; set; }
        public bool IsDownloadOnly { get; set; }
        public string InstallationLogs { get; set; }
    }
}
