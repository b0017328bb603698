namespace TelroTo.Web.Model.Api.V1.Settings.Password
{
    /// <summary>
    /// Describes the password change.
    /// </summary>
    public class ChangePassword
    {
        #region Properties

        /// <summary>
        /// Current password.
        /// </summary>
        public string? CurrentPassword { get; set; }
        
        /// <summary>
        /// New password.
        /// </summary>
        public string? NewPassword { get; set; }

        #endregion Properties
    }
}
