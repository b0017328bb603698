/*
 * Notification severity levels from None, which is zero, up to Critical.
 */
namespace TelroTo.Web.Model.Api.V1.Notifications
{
    public enum NotificationSeverity
    {
        None,
        Optional,
        Recommended,
        Critical
    }
}
