/*
 * Holds the system id and hashed identifiers that AuthenticateProxy posts as JSON to obtain a
 * token.
 */
namespace TelroTo.OnlineServiceProxy.Models
{
    public class AuthInformation
    {
        public string SecurityCenterSystemId { get; set; }
        public string SecurityCenterSystemIdHash { get; set; }
        public string WindowsSIDHash { get; set; }
        public string MachineNameHash { get; set; }
    }
}
