namespace TelroTo.Web.Model.Web.Initialization
{
    /// <summary>
    /// Master password setup request, which adds Windows credentials for the configuration tool.
    /// </summary>
    public class InitializeMasterPasswordRequest : InitializePasswordRequest
    {
        /// <summary>
        /// The Windows username.
        /// </summary>
        public string ConfigToolUsername { get; set; }

        /// <summary>
        /// The Windows password.
        /// </summary>
        public string ConfigToolUserPassword { get; set; }
    }
}
