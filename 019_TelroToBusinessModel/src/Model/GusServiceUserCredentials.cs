namespace TelroTo.Business.Model
{
    /// <summary>
    /// Account the GUS service runs as; Key holds its password.
    /// </summary>
    public class GusServiceUserCredentials
    {
        public string Username { get; set; }

        public string Key { get; set; }
    }
}
