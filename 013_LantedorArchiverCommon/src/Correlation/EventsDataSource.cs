/*
 * Serves a camera's video events as correlation data. ProcessCorrelationQuery turns a generic
 * correlation query into a CameraEventQuery (ConvertQuery, then ApplyAdditionalFilters), sends it
 * through the proxy's report manager, and turns each result table into Datums (ConvertToDatums,
 * BuildDatum), passing each non-empty batch to the caller's callback as it arrives. Two static
 * dictionaries map localized filter strings to event types and streaming-type GUIDs. The same
 * strings are offered as categorical search values, so a value the user picks maps straight back
 * to what the query needs. The report columns and the visual descriptor read the parameter keys
 * that BuildDatum writes, and names are localized in the culture the query asks for.
 */
namespace Lantedor.Archiver.Common.Correlation;

using Lantedor;
using Lantedor.Correlation;
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.Platform.Common.Enumerations.Correlation;
using Lantedor.Platform.Correlation;
using Lantedor.Platform.Correlation.Helpers;
using Lantedor.Platform.Correlation.Models;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Sentinel.Common.DataSet.Video;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Samples events that took place on a camera.
/// </summary>
public sealed class EventsDataSource : VideoDataSource
{
    #region Constants

    /// <summary>
    /// Keys that BuildDatum writes into each datum's AdditionalParameters, alongside the base
    /// class's Title, Description, CameraId and TimeZone keys.
    /// </summary>
    private const string Field_EventName = "EventName";
    private const string Field_EventTimestamp = "EventTimestamp";
    private const string Field_MediaTypeName = "MediaTypeName";
    private const string Field_MediaTypeId = "MediaTypeId";
    private const string Field_MotionPercent = "MotionPercent";

    /// <summary>
    /// The types of event to query: Motion, LensRefocusOk, Operator, Unknown.
    /// </summary>
    public const string Field_Query_EventTypes = "EventTypes";

    /// <summary>
    /// The type of media associated with the event: Thumbnail, Live, Archive, Ptz.
    /// </summary>
    public const string Field_Query_MediaTypes = "MediaTypes";

    /// <summary>
    /// The motion percentage: 1 to 100.
    /// </summary>
    public const string Field_Query_MotionPercentage = "MotionPercentage";

    /// <summary>
    /// The operator description.
    /// </summary>
    public const string Field_Query_Description = "Description";

    /// <summary>
    /// The GUID of the camera.
    /// </summary>
    public const string Field_Query_CameraId = "CameraId";

    #endregion

    #region Fields

    /// <summary>
    /// Maps each localized streaming-type label to its GUIDs: the resource id comes from the first
    /// GUID of each collection, and the key is that resource's template string.
    /// ApplyAdditionalFilters looks up each comma-separated MediaTypes token here and flattens the
    /// matched collections. ToDictionary throws during type initialization if two streaming types
    /// produce the same label.
    /// </summary>
    static readonly Dictionary<string, ReadOnlyCollection<Guid>> __mediaTypesMapping = new[]
    {
        new ReadOnlyCollection<Guid>(Sentinel.Common.StreamingType.Live.ToIEnumerable().ToList()),
        new ReadOnlyCollection<Guid>(Sentinel.Common.StreamingType.Playback.ToIEnumerable().ToList()),
        new ReadOnlyCollection<Guid>(Sentinel.Common.StreamingType.Thumbnail.ToIEnumerable().ToList()),
        new ReadOnlyCollection<Guid>(Sentinel.Common.StreamingType.Ptz.ToIEnumerable().ToList()),
    }
    .Select(g => new { ResourceId = StreamingType.GetStreamingTypeResourceId(g[0]), StreamingTypes = g })
    .Select(kv => new { Filter = VideoDataSource.TemplateString(kv.ResourceId), kv.StreamingTypes })
    .ToDictionary(kv => kv.Filter, kv => kv.StreamingTypes);

    /// <summary>
    /// Maps the template string of each event type's name back to the event type; these keys are
    /// both the categorical values offered for the EventTypes parameter and the tokens parsed in
    /// ApplyAdditionalFilters.
    /// </summary>
    static readonly Dictionary<string, EventType> __cameraEventsMapping = new[]
    {
        EventType.Motion,
        EventType.LensRefocusOk,
        EventType.Operator,
        EventType.Unknown,
    }.ToDictionary(e => VideoDataSource.TemplateString(EventBuilder.GetName(e)), e => e);

    static readonly EventType[] AllEventTypes = new []
    {
        EventType.VideoStream_Motion,
        EventType.VideoStream_BadVideo,
        EventType.VideoStream_LongLive,
        EventType.VideoStream_LongArchive,
        EventType.VideoStream_LongInfoWanted,
        EventType.VideoStream_LongVideo,
        EventType.VideoStream_MediaEvent,
        EventType.VideoStream_LongPtz,
        EventType.VideoStream_LongThumbnail,
        EventType.VideoStream_LongSignal,
        EventType.VideoStream_LiveProcessing,
        EventType.VideoStream_ArchiveProcessing,
        EventType.VideoStream_LensRefocusOk,
        EventType.VideoStream_LensRefocusNok,
        EventType.VideoStream_LongAudio,
        EventType.VideoStream_MaximumDurationWithoutMotionExceeded,
        EventType.VideoStream_MaximumDurationWithoutMotionRestored,
        EventType.VideoStream_PrivacyProtection_Live,
        EventType.VideoStream_PrivacyProtection_Archive,
        EventType.VideoStream_AudioAlarmStarted,
        EventType.VideoStream_AudioAlarmEnded,
        EventType.VideoStream_PtzStarted,
        EventType.VideoStream_PtzStopped,
        EventType.VideoStream_Connected,
        EventType.VideoStream_Disconnected,
        EventType.Operator,
        EventType.Unknown,
    };



    #endregion

    #region CorrelationDataSource

    /// <inheritdoc />
    public override Guid DataType { get; } = CorrelationDataTypes.Events.CameraEventId;

    /// <inheritdoc />
    public override string DataTypeName => TemplateString(17100);

    /// <inheritdoc />
    protected override bool IsEventDriven => true;

    /// <inheritdoc />
    protected override bool IsInitiallyEnabled => true;

    /// <inheritdoc />
    protected override bool SupportsTemporalSearch => false;

    /// <inheritdoc />
    protected override bool SupportsSpatialSearch => false;

    /// <inheritdoc />
    protected override IList<CorrelationSupportedSearchParameter> SupportedSearchParameters => new List<CorrelationSupportedSearchParameter>
    {
        CorrelationSupportedSearchParameter.BuildCategorical("EventTypes", __cameraEventsMapping.Keys.ToArray(), TemplateString(841), true).WithComparisons(ParameterComparison.EqualTo),
        CorrelationSupportedSearchParameter.BuildCategorical("MediaTypes", __mediaTypesMapping.Keys.ToArray(), TemplateString(268435636), true).WithComparisons(ParameterComparison.EqualTo),
        CorrelationSupportedSearchParameter.BuildEntity("CameraId", TemplateString(8268), true, new List<EntityType>(){ EntityType.Camera }).WithComparisons(ParameterComparison.EqualTo),
        CorrelationSupportedSearchParameter.BuildInt("MotionPercentage", TemplateString(2564), true, 1, 100).WithComparisons(ParameterComparison.GreaterThanOrEqualTo),
        CorrelationSupportedSearchParameter.BuildString("Description", TemplateString(118), true).WithComparisons(ParameterComparison.Contains)
    };

    /// <inheritdoc />
    protected override IList<CorrelationReportColumn> ReportColumns => new List<CorrelationReportColumn>
    {
        // Columns are build using the culture that was used for the query.
        new CorrelationReportColumn
        {
            // Each FieldName here matches a key that BuildDatum writes into a datum's
            // AdditionalParameters: event name, camera id, description, media type name and time
            // zone.
            FieldName = Field_EventName,
            DisplayName = TemplateString(1893),
            RenderType = FieldType.STRING,
            ValueType = UnderlyingType.String,
            IsDisplayed = true
        },
        new CorrelationReportColumn
        {
            FieldName = CorrelationDataSource.Field_CameraId,
            DisplayName = TemplateString(1450),
            RenderType = FieldType.ID,
            ValueType = UnderlyingType.Guid,
            IsDisplayed = true
        },
        new CorrelationReportColumn
        {
            FieldName = Field_Description,
            DisplayName = TemplateString(118),
            RenderType = FieldType.STRING,
            ValueType = UnderlyingType.String,
            IsDisplayed = true
        },
        new CorrelationReportColumn
        {
            FieldName = Field_MediaTypeName,
            DisplayName = TemplateString(268435636),
            RenderType = FieldType.STRING,
            ValueType = UnderlyingType.String,
            IsDisplayed = true
        },
        new CorrelationReportColumn
        {
            FieldName = Field_TimeZone,
            DisplayName = TemplateString(316),
            RenderType = FieldType.STRING,
            ValueType = UnderlyingType.String,
            IsDisplayed = false
        }
    };


    /// <summary>
    /// Builds the report query from the correlation query, copying the caller's identity and
    /// entities and the device time-zone choice, and leaving the CameraEventQuery defaults in place
    /// wherever the incoming query gives no value.
    /// </summary>
    internal CameraEventQuery ConvertQuery(CorrelationDataSourceQuery query)
    {
        var cameraEventQuery = new CameraEventQuery(query.UseDeviceTimeZone)
        {
            Instigator = query.Instigator,
            UserToImpersonate = query.UserToImpersonate,
            QueryEntities = query.QueryEntities,
        };

        // A zero or negative count keeps the CameraEventQuery's own result limit.
        if (query.MaxResultsCount > 0)
        {
            cameraEventQuery.MaxResultsCount = query.MaxResultsCount;
        }

        // A null time range keeps whatever range the CameraEventQuery starts with.
        if (query.TimeRange != null)
        {
            cameraEventQuery.TimeRange = query.TimeRange;
        }

        // The null-conditional check skips filtering for both a null and an empty parameter
        // collection.
        if (query.AdditionalParameters?.Any() == true)
        {
            ApplyAdditionalFilters(cameraEventQuery, query.AdditionalParameters);
        }

        // Targets the query at this data source's own role.
        cameraEventQuery.TargetRoles.Add(this.RoleId);

        return cameraEventQuery;
    }

    /// <summary>
    /// A null table yields an empty list; rows that BuildDatum rejects are logged and dropped, so
    /// the result can hold fewer datums than the table has rows.
    /// </summary>
    internal IList<Datum> ConvertToDatums(Sentinel.Common.DataSet.VideoEventDataSet.VideoEventsDataTable resultDataTable, CultureInfo culture)
    {
        var datums = new List<Datum>();

        if (resultDataTable != null)
        {
            foreach (VideoEventDataSet.VideoEventsRow videoEventsRow in resultDataTable.Rows)
            {
                if (this.BuildDatum(videoEventsRow, culture, out var datum))
                {
                    datums.Add(datum);
                }
                else
                {
                    this.Logger.TraceWarning("VideoEventsRow could not be converted into a datum. Missing basic fields.");
                }
            }
        }

        return datums;
    }

    /// <summary>
    /// Try-pattern conversion: returns false with a null datum when the row has no usable key, and
    /// otherwise fills every field the row provides, skipping the null columns.
    /// </summary>
    bool BuildDatum(VideoEventDataSet.VideoEventsRow row, CultureInfo culture, out Datum datum)
    {
        // The key becomes the datum's SourceId; a null, empty or whitespace key rejects the whole
        // row.
        var sourceId = BuildKey(row);
        if (sourceId != null && !string.IsNullOrWhiteSpace(sourceId))
        {
            var parameters = new Dictionary<string, string>();

            // A row with no event time gets DateTime.MinValue as its timestamp instead of being
            // rejected.
            var timestampUtc = DateTime.MinValue;
            // ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
            // value unchanged.
            if (!row.IsEventTimeNull())
                timestampUtc = row.EventTime.ToUniversalTime();

            if (!row.IsTimeZoneNull())
                parameters.Add(CorrelationDataSource.Field_TimeZone, row.TimeZone);

            if (!row.IsCameraGuidNull())
                parameters.Add(CorrelationDataSource.Field_CameraId, CorrelationDataSource.Format.ToStringDetail(row.CameraGuid));

            // The media type is stored twice: as a formatted GUID for matching, and as a name
            // localized in the query's culture for display.
            if (!row.IsMediaTypeGuidNull())
            {
                var streamingType = row.MediaTypeGuid;
                parameters.Add(Field_MediaTypeId, CorrelationDataSource.Format.ToStringDetail(streamingType));

                // Uses the culture passed in from the query, not the process culture, so names
                // match the language of the report columns.
                var mediaTypeName = TLanguage.GetString(StreamingType.GetStreamingTypeResourceId(streamingType), culture);
                parameters.Add(Field_MediaTypeName, mediaTypeName);
            }

            // Both start empty so that the Title and Description keys are always present, even
            // when the row has no event type.
            var title = string.Empty;
            var description = string.Empty;
            if (!row.IsEventTypeNull())
            {
                // Only this event type with a non-null value gets a motion figure: a value of 37
                // stores "37" under MotionPercent, formatted with the invariant culture, and sets
                // the description to "37%".
                if (row.EventType == 4101u && !row.IsValueNull())  // Motion Percent
                {
                    parameters.Add(Field_MotionPercent, row.Value.ToString(CultureInfo.InvariantCulture));
                    description = $"{row.Value}%";
                }

                // The string from ExtractDescription serves as both the datum title and the
                // EventName column; rows without an event type get no EventName key at all.
                title = this.ExtractDescription(row, culture);
                parameters.Add(Field_EventName, title);
            }

            parameters.Add(CorrelationDataSource.Field_Title, title);
            parameters.Add(CorrelationDataSource.Field_Description, description);

            // Location is Coordinate.Empty because this source does not support spatial search.
            datum = new Datum
            {
                SourceRole = this.RoleId,
                DataType = DataType,
                Location = Coordinate.Empty,
                TimestampUtc = timestampUtc,
                SourceId = sourceId,
                AdditionalParameters = parameters
            };
            return true;
        }

        datum = null;
        return false;
    }

    /// <inheritdoc />
    protected override async Task ProcessCorrelationQuery(CorrelationDataSourceQuery query, Action<IList<Datum>> rowsReady, CancellationToken cancellation)
    {
        // Debug is null-checked so the trace call is skipped when debug logging is off.
        this.Logger.Debug?.TraceMethod("Received query");
        var datumCount = 0;

        // A null or empty culture name falls back to the current language culture; an unknown name
        // makes the CultureInfo constructor throw.
        var culture = string.IsNullOrEmpty(query.CultureName) ? TLanguage.CurrentCulture : new CultureInfo(query.CultureName);
        var cameraEventQuery = this.ConvertQuery(query);

        // The report query is bounded by a 30-second timeout and by the caller's cancellation
        // token.
        var response = await this.Proxy.ReportManager.QueryAsync(cameraEventQuery, queryTimeout: TimeSpan.FromMilliseconds(30000), cancellation: cancellation);
        // A null response delivers no batches and logs a count of zero.
        if (response != null)
        {
            foreach (ReportQueryResultReceivedEventArgs reportQueryResultReceivedEventArgs in response.Results)
            {
                // Only the first table of each result is read; the as-cast yields null for any
                // other table type, which ConvertToDatums turns into an empty list.
                var resultDataTable = reportQueryResultReceivedEventArgs.Result.Tables[0] as VideoEventDataSet.VideoEventsDataTable;
                var datums = this.ConvertToDatums(resultDataTable, culture);

                // Empty batches are not forwarded, so rowsReady may be called zero or many times,
                // once per result that yields datums.
                if (datums.Any())
                {
                    datumCount += datums.Count();
                    rowsReady(datums);
                }
            }
        }

        // The logged count is the sum over all delivered batches.
        this.Logger.TraceDebug($"Correlation query resulted in {datumCount} records");
    }

    /// <summary>
    /// Applies the user's search conditions to the report query; any field not listed in the switch
    /// is only logged.
    /// </summary>
    private void ApplyAdditionalFilters(CameraEventQuery cameraEventQuery, Collection<CorrelationSearchParameter> additionalParameters)
    {
        // Grouping by field name means that only the first condition of each field is used and
        // later duplicates are ignored. The group keys match the literal names declared in
        // SupportedSearchParameters.
        foreach (var parameter in additionalParameters.GroupBy(p => p.FieldName))
        {
            switch (parameter.Key)
            {
                case Field_Query_EventTypes:
                    // Clearing first makes the chosen event types replace the query's defaults
                    // rather than add to them.
                    cameraEventQuery.Events.Clear();
                    // The value is a comma-separated list of mapping keys; for example, two tokens
                    // add two event types. A token that is not an exact key, including one with
                    // surrounding spaces, makes the dictionary lookup throw KeyNotFoundException.
                    parameter.First().Value.Split(',').Select(token => __cameraEventsMapping[token]).ForEach(eventType => cameraEventQuery.Events.Add(eventType));
                    break;

                case Field_Query_MediaTypes:
                    // Replaces the media types with the flattened GUIDs of every listed token;
                    // unknown tokens throw just as they do for event types.
                    cameraEventQuery.MediaTypes = parameter.First().Value.Split(',')
                                                           .SelectMany(token => __mediaTypesMapping[token])
                                                           .ToList();
                    break;

                case Field_Query_MotionPercentage:
                    // Parsed with the invariant culture to match the 1 to 100 integer parameter; a
                    // non-numeric value throws FormatException.
                    cameraEventQuery.ValueFilter = int.Parse(parameter.First().Value, CultureInfo.InvariantCulture);
                    break;

                case Field_Query_Description:
                    cameraEventQuery.DescriptionFilter = parameter.First().Value;
                    break;

                case Field_Query_CameraId:
                    this.ApplyCameraFilter(cameraEventQuery, parameter.First().Value);
                    break;

                default:
                    // Unknown fields are logged and skipped, so the query runs without that
                    // condition instead of failing.
                    this.Logger.TraceWarning($"Trying to apply an unknown correlation condition filter: {parameter.Key}");
                    break;
            }
        }
    }

    /// <inheritdoc />
    protected override DatumVisualModel GetDatumDescriptor()
    {
        // Binds the card's title, description and media-type field to the keys that BuildDatum
        // writes; the timestamp field converts TimestampUtc to local time when it is rendered.
        var template = new DatumVisualModel
        {
            IsVisible = true,
            ForegroundColor = FieldTemplate.BuildStringTemplate("white"),
            Title = FieldTemplate.BuildPropertyTemplate(Field_Title),
            Description = FieldTemplate.BuildPropertyTemplate(Field_Description),
            Icon = IconTemplate.BuildShapeTemplate("M0,0 M24,24 M4.12415 3.06642C3.85742 2.99495 3.58325 3.15324 3.51178 3.41997L2.34709 7.76664C2.27634 8.03069 2.43076 8.30203 2.69265 8.37679L2.29337 9.86691C2.00749 10.9338 2.64065 12.0305 3.70758 12.3164L7.06621 13.2163L6.28129 15.9635L3.20819 16.9879V16.063C3.20819 15.5107 2.76048 15.063 2.20819 15.063V21.063C2.76048 21.063 3.20819 20.6153 3.20819 20.063V18.8853L6.90054 17.6545C7.4329 17.477 7.84339 17.0483 7.99755 16.5087L8.80511 13.6823L14.7962 15.2876C15.8632 15.5735 16.9599 14.9403 17.2457 13.8734L18.2485 10.1308L20.9942 8.46207C21.3703 8.23352 21.289 7.66573 20.864 7.55183L4.12415 3.06642ZM3.74226 10.2551L4.14152 8.76509L15.2853 11.751C15.4171 11.7864 15.5577 11.7663 15.6744 11.6954L16.3935 11.2583L15.7968 13.4852C15.7254 13.7519 15.4512 13.9102 15.1845 13.8387L4.09581 10.8675C3.82908 10.796 3.67079 10.5219 3.74226 10.2551 M22.47 10.1031L21.0922 9.73387L19.2817 10.9796L18.4117 14.2261L21.1674 14.9645L22.47 10.1031Z"),
            Fields = new List<KeyValuePair<string, FieldTemplate>>
            {
                new (TemplateString(2528), FieldTemplate.BuildPropertyTemplate(CorrelationDataSource.Field_CameraId, FieldType.ID)),
                new (TemplateString(2045), FieldTemplate.BuildPropertyTemplate(CorrelationDataSource.Field_ArchiveSourceId, FieldType.ID)),
                new (TemplateString(268435636), FieldTemplate.BuildPropertyTemplate(Field_MediaTypeName, FieldType.STRING)),
                new (TemplateString(2332), FieldTemplate.BuildExpressionTemplate("ASDATETIME(TimestampUtc).ToLocalTime().ToString()"))
            },
            ResourceDictionary = DefaultResourceDictionary
        };
        // A new model is built on each call, so callers never share or mutate one instance.
        return template;
    }
    #endregion
}
