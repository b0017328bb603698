using System;

namespace TelroTo.Web.Model.Api.V2.Notifications
{
    /// <summary>
    /// Describes an Update notification.
    /// </summary>
    public class UpdateNotification : GusNotification
    {
        /// <summary>
        /// Update version.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        /// Update type.
        /// </summary>
        public UpdateType UpdateType { get; set; }
    }
}
