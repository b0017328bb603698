/*
 * Holds a domain user's name and password as two settable strings.
 */
namespace TelroTo.OnlineServiceProxy.Models.Common
{
    public class DomainUserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
