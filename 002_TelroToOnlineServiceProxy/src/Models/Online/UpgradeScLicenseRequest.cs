/*
 * License upgrade request: system id, validation key and the target version.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class UpgradeScLicenseRequest
    {
        public string SystemId { get; set; }
        public string ValidationKey { get; set; }
        public string TargetVersion { get; set; }
    }
}
