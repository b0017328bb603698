namespace TelroTo.Web.Model.Api.V2.Notifications
{
    /// <summary>
    /// Describes Gus notification.
    /// </summary>
    public class GusNotification : Notification
    {
        /// <summary>
        /// Gus alert id.
        /// </summary>
        public string? GusId { get; set; }
    }
}
