// Stand-in for the host's Lantedor.Sentinel.Common.DataSet.Correlation.VideoDataSource; the host is not shipped.
using System;
using System.Globalization;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    /// <summary>
    /// Base of the correlation data sources of an archiver: a datum's key is its camera, event time
    /// and event type.
    /// </summary>
    public abstract class VideoDataSource : CorrelationDataSource
    {
        private const char KeySeparator = '|';

        public static string TemplateString(int resourceId) => TLanguage.GetString(resourceId);

        /// <summary>
        /// Returns null for a row without a camera.
        /// </summary>
        protected string BuildKey(DataSet.VideoEventDataSet.VideoEventsRow row)
        {
            if (row.IsCameraGuidNull())
            {
                return null;
            }

            return string.Join(KeySeparator.ToString(),
                row.CameraGuid,
                row.IsEventTimeNull() ? string.Empty : row.EventTime.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture),
                row.IsEventTypeNull() ? string.Empty : row.EventType.ToString(CultureInfo.InvariantCulture));
        }

        protected bool DeconstructKey(string key, out Guid? cameraId, out DateTime? eventTimeUtc, out uint? eventType)
        {
            cameraId = null;
            eventTimeUtc = null;
            eventType = null;
            var parts = key?.Split(KeySeparator);
            if (parts == null || parts.Length != 3 || !Guid.TryParse(parts[0], out var camera))
            {
                return false;
            }

            cameraId = camera;
            if (long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var ticks))
            {
                eventTimeUtc = new DateTime(ticks, DateTimeKind.Utc);
            }

            if (uint.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var type))
            {
                eventType = type;
            }

            return true;
        }

        /// <summary>
        /// Restricts the query to the camera whose Guid is given.
        /// </summary>
        protected void ApplyCameraFilter(ReportQuery query, string cameraId)
        {
            query.QueryEntities = new[] { Guid.Parse(cameraId) }.ToList();
        }

        /// <summary>
        /// The localized name of the row's event type.
        /// </summary>
        protected string ExtractDescription(DataSet.VideoEventDataSet.VideoEventsRow row, CultureInfo culture)
        {
            return TLanguage.GetString(EventBuilder.GetName((EventType)row.EventType), culture);
        }
    }
}
