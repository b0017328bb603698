namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// A notification about a GUS.
    /// </summary>
    public class GusNotification : Notification
    {
        public string GusId { get; set; }
    }
}
