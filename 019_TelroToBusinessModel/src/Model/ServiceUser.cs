namespace TelroTo.Business.Model
{
    /// <summary>
    /// The account the GUS service runs as.
    /// </summary>
    public class ServiceUser
    {
        public string Username { get; set; }
    }
}
