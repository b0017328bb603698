/*
 * Carries a server's validation key, license text, main server flag, and its old and new versions.
 */
using System;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class ServerAdmin
    {
        public string ValidationKey { get; set; }
        public string License { get; set; }
        public bool IsMainServer { get; set; }
        public Version OldVersion { get; set; }
        public Version NewVersion { get; set; }
    }
}
