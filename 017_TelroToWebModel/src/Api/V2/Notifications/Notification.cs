using System;

namespace TelroTo.Web.Model.Api.V2.Notifications
{
    /// <summary>
    /// Describes a Notification.
    /// </summary>
    public class Notification
    {
        #region Backing fields

        /// <summary>
        /// Holds the upper-cased form set through SourceName.
        /// </summary>
        private string? _sourceName;

        #endregion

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


        /// <summary>
        /// Source name of the notification.
        /// E.g. Package name
        /// </summary>
        public string? SourceName
        {
            get => _sourceName;
            // Stored in upper case, so "pkg" and "PKG" give the same source name; ToUpper uses the
            // current culture.
            set => _sourceName = value?.ToUpper();
        }

        /// <summary>
        /// Source type of the notification.
        /// E.g. Generic, SecurityCenter
        /// </summary>
        public NotificationSourceType SourceType { get; set; }

        #endregion Properties
    }
}
