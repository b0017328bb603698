/*
 * Holds the notification filter values and culture, bound from the query string by
 * QueryStringModelBinder. ApiNotificationV2Controller validates the object and maps it to the
 * proxy's QueryNotification before asking the web proxy for notifications.
 */
using System.Collections.Generic;
using System.Web.Http.ModelBinding;
using TelroTo.Common.Helpers;
using TelroTo.Web.Model.Api.V2.Notifications;
using TelroTo.WebApi.ModelBinders;

namespace TelroTo.WebApi.Controllers.Api.V2.Queries
{
    [ModelBinder(typeof(QueryStringModelBinder))]
    public class QueryNotification
    {
        public IEnumerable<NotificationType> Types { get; set; }

        public IEnumerable<NotificationSeverity> Severities { get; set; }

        public IEnumerable<string> SourceNames { get; set; }

        public IEnumerable<NotificationSourceType> SourceTypes { get; set; }

        public string Culture { get; set; }
    }
}
