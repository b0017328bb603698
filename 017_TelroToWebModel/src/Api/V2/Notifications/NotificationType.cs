/*
 * Notification kinds Update, Configuration and PendingMachine, after None.
 */
namespace TelroTo.Web.Model.Api.V2.Notifications
{
    public enum NotificationType
    {
        None,
        Update,
        Configuration,
        PendingMachine
    }
}
