namespace TelroTo.Business.Model
{
    /// <summary>
    /// User name and password entered for a service account.
    /// </summary>
    public class Credentials
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
