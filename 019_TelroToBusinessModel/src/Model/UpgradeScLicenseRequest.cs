namespace TelroTo.Business.Model
{
    /// <summary>
    /// Request for the Security Center license of a system upgraded to a new version.
    /// </summary>
    public class UpgradeScLicenseRequest
    {
        public string SystemId { get; set; }

        public string ValidationKey { get; set; }

        public string TargetVersion { get; set; }
    }
}
