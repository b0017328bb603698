namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// What may be done with an update, with a message for the user.
    /// </summary>
    public class UpdateOptionsInformation
    {
        public UpdateOptions Options { get; set; }

        public string Message { get; set; }
    }
}
