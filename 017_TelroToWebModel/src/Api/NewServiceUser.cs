namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// New service account credentials.
    /// </summary>
    public class NewServiceUser
    {
        /// <summary>
        /// Service username.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Service password.
        /// </summary>
        public string Password { get; set; }
    }
}
