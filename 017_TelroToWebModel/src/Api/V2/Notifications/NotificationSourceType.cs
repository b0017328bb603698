/*
 * Notification sources; LantedorUpdateService is the only one besides None.
 */
namespace TelroTo.Web.Model.Api.V2.Notifications
{
    public enum NotificationSourceType
    {
        None,
        LantedorUpdateService
    }
}
