namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Name of the current service user. The password is not included.
    /// </summary>
    public class ServiceUser
    {
        /// <summary>
        /// The name of the currently used service user. 
        /// </summary>
        public string Username { get; set; }
    }
}
