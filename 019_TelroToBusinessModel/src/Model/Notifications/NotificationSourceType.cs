namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// What raised a notification.
    /// </summary>
    public enum NotificationSourceType
    {
        None,
        LantedorUpdateService
    }
}
