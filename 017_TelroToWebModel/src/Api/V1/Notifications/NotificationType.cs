/*
 * Notification kinds; Update is the only one besides the zero value None.
 */
namespace TelroTo.Web.Model.Api.V1.Notifications
{
    public enum NotificationType
    {
        None,
        Update,
    }
}
