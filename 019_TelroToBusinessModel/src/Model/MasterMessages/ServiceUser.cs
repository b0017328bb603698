namespace TelroTo.Business.Model.MasterMessages
{
    /// <summary>
    /// Account used for the installation.
    /// </summary>
    public class ServiceUser
    {
        public string User { get; set; }

        public string Password { get; set; }
    }
}
