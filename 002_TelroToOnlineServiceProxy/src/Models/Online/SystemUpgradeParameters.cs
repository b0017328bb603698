/*
 * Upgrade parameters: a validation key and a System.Version.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class SystemUpgradeParameters
    {
        public string ValidationKey { get; set; }
        public Version SecurityCenterVersion { get; set; }
    }
}
