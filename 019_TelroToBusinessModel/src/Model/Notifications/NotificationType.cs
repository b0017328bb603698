namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// What a notification is about.
    /// </summary>
    public enum NotificationType
    {
        None,
        Update,
        Configuration,
        PendingMachine
    }
}
