namespace TelroTo.OnlineServiceProxy.Models
{
    public class DomainUserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
