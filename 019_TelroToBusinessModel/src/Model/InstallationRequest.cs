using System;
using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// One download or installation run and the items it handled.
    /// </summary>
    public class InstallationRequest
    {
        public DateTime Timestamp { get; set; }

        public bool IsDownloadOnly { get; set; }

        public GpackItems Items { get; set; }

        public string InstallationLogs { get; set; }
    }
}
