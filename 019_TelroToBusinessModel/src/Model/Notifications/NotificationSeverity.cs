namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// How important a notification is.
    /// </summary>
    public enum NotificationSeverity
    {
        None,
        Optional,
        Recommended,
        Critical
    }
}
