using System;

namespace TelroTo.Web.Model.Api.V1.Notifications
{
    /// <summary>
    /// Describes a Notification.
    /// </summary>
    public class Notification
    {
        #region Properties

        /// <summary>
        /// Notification title.
        /// </summary>
        public string? Title { get; set; }

        /// <summary>
        /// Notification type.
        /// </summary>
        public NotificationType Type { get; set; }

        /// <summary>
        /// Notification description.
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// Notification severity.
        /// </summary>
        public NotificationSeverity Severity { get; set; }

        /// <summary>
        /// Notification publish time.
        /// </summary>
        public DateTime Timestamp { get; set; }

        #endregion Properties
    }
}
