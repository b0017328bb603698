using System;
using TelroTo.OnlineServiceProxy.Models;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Key and target version for a system upgrade.
    /// </summary>
    public class SystemUpgradeParameters
    {
        public string ValidationKey { get; set; }
        public Version SecurityCenterVersion { get; set; }
    }
}
