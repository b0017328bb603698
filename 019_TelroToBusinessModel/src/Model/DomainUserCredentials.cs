namespace TelroTo.Business.Model
{
    /// <summary>
    /// Domain account used on a machine being recruited.
    /// </summary>
    public class DomainUserCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
