/*
 * License refresh request: system id, validation key and the installed version.
 */
namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class RefreshScLicenseRequest
    {
        public string SystemId { get; set; }
        public string ValidationKey { get; set; }
        public string InstalledVersion { get; set; }
    }
}
