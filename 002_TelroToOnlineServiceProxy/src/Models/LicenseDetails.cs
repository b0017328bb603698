/*
 * Pairs a system id with whether its license is valid.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class LicenseDetails
    {
        public string SystemId { get; set; }
        public bool Valid { get; set; }
    }
}
