namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// A Windows update.
    /// </summary>
    public class WindowsUpdate : MicrosoftUpdate
    {
        public string ReleaseId { get; set; }
    }
}
