namespace TelroTo.Web.Model.Api.V1.Settings.Password
{
    /// <summary>
    /// Description of the initialize password request.
    /// </summary>
    public class InitializePasswordRequest
    {
        #region Properties

        /// <summary>
        /// Password of the user.
        /// </summary>
        public string? Password { get; set; }

        /// <summary>
        /// Config tool username validation.
        /// </summary>
        public string? ConfigToolUsername { get; set; }

        /// <summary>
        /// Config tool password validation.
        /// </summary>
        public string? ConfigToolPassword { get; set; }

        #endregion Properties
    }
}
