namespace TelroTo.Business.Model
{
    /// <summary>
    /// Password change request; the new password and its repeat come as separate fields.
    /// </summary>
    public class PasswordChange
    {
        /// <summary>
        /// Current GUS password
        /// </summary>
        public string CurrentPassword { get; set; }

        /// <summary>
        /// New GUS password
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// New GUS password confirmation
        /// </summary>
        public string NewPasswordRepeat { get; set; }
    }
}
