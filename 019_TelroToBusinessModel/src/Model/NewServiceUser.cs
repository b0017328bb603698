namespace TelroTo.Business.Model
{
    /// <summary>
    /// Account to set as the GUS service user.
    /// </summary>
    public class NewServiceUser
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
