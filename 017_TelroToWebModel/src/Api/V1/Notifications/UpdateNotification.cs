namespace TelroTo.Web.Model.Api.V1.Notifications
{
    /// <summary>
    /// Describes an Update notification.
    /// </summary>
    public class UpdateNotification : Notification
    {
        #region Properties

        /// <summary>
        /// Update version.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        /// Update type.
        /// </summary>
        public UpdateType UpdateType { get; set; }

        #endregion
    }
}
