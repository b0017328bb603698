using TelroTo.Web.Model.Api.V2.Notifications;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Api.V2.Queries
{
    /// <summary>
    /// Describes a query of notifications.
    /// </summary>
    public class QueryNotification
    {
        #region Properties

        /// <summary>
        /// Notification types.
        /// </summary>
        public IEnumerable<NotificationType>? Types { get; set; }

        /// <summary>
        /// Notification severities.
        /// </summary>
        public IEnumerable<NotificationSeverity>? Severities { get; set; }

        /// <summary>
        /// Source names.
        /// E.g. Package names
        /// </summary>
        public IEnumerable<string>? SourceNames { get; set; }

        /// <summary>
        /// Source types.
        /// E.g. SecurityCenter
        /// </summary>
        public IEnumerable<NotificationSourceType>? SourceTypes { get; set; }

        /// <summary>
        /// Culture code.
        /// E.g. en_us
        /// </summary>
        public string? Culture { get; set; }

        #endregion Properties
    }
}
