namespace TelroTo.Business.Model
{
    /// <summary>
    /// Request to refresh the Security Center license of a system.
    /// </summary>
    public class RefreshScLicenseRequest
    {
        public string SystemId { get; set; }

        public string ValidationKey { get; set; }

        public string InstalledVersion { get; set; }
    }
}
