namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// A username and password pair, with both values as plain strings.
    /// </summary>
    public class Credentials
    {
        /// <summary>
        /// The credentials username.
        /// </summary>	
        public string Username { get; set; }

        /// <summary>
        /// The credentials password.
        /// </summary>
        public string Password { get; set; }
    }
}
