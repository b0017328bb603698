/*
 * Service account credentials carried by InstallSecurityCenterUpdate, mapped to the domain type.
 */
namespace TelroTo.Business.SignalRProxy.Models
{
    public class ServiceUser
    {
        public string User { get; set; }
        public string Password { get; set; }
    }
}
