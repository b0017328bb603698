namespace TelroTo.Business.Model
{
    /// <summary>
    /// Change of the GUS password: the current password and the new one.
    /// </summary>
    public class ChangePassword
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
