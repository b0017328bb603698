/*
 * Holds the fields shared by every update service notification; GusNotification adds the GUS it
 * concerns, and UpdateNotification adds a version and an update type.
 */
using System;

namespace TelroTo.Business.Model.Notifications
{
    /// <summary>
    /// A notification of the update service.
    /// </summary>
    public class Notification
    {
        public string Title { get; set; }

        public NotificationType Type { get; set; }

        public string Description { get; set; }

        public NotificationSeverity Severity { get; set; }

        public DateTime Timestamp { get; set; }

        public string SourceName { get; set; }

        /// <summary>
        /// Left unset, this is None, the enum's zero value.
        /// </summary>
        public NotificationSourceType SourceType { get; set; }
    }
}
