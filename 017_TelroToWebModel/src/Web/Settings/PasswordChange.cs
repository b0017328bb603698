namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Password change request. NewPassword and NewPasswordRepeat are both sent so that they can be
    /// checked against each other.
    /// </summary>
    public class PasswordChange
    {
        /// <summary>
        /// Current password to verify
        /// </summary>
        public string CurrentPassword { get; set; }

        /// <summary>
        /// New password
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// New password repeated
        /// </summary>
        public string NewPasswordRepeat { get; set; }
    }
}
