/*
 * Exposes archived video bookmarks as a correlation data source that supports time-based search
 * only. A correlation query goes through ProcessCorrelationQuery. ConvertQuery turns it into a
 * BookmarkEventQuery aimed at this role, and ApplyAdditionalFilters adds the title and camera
 * filters. The report manager runs that query, and each result table is turned into Datums by
 * ConvertToDatums and BuildDatum, then handed to the caller in batches. Thumbnails are not stored
 * on the datum. They are fetched later, when ProcessCorrelationExtendedFieldQuery receives a
 * request for the Thumbnail key and recovers the camera and event time from the datum's id with
 * DeconstructKey.
 */
namespace Lantedor.Archiver.Common.Correlation
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Lantedor.Correlation;
    using Lantedor.Geometry;
    using Lantedor.Platform.Common.Enumerations.Correlation;
    using Lantedor.Platform.Correlation;
    using Lantedor.Platform.Correlation.Helpers;
    using Lantedor.Platform.Correlation.Models;
    using Lantedor.Sentinel.Common.DataSet;
    using Lantedor.Sentinel.Common.DataSet.Correlation;
    using Lantedor.Sentinel.Common.DataSet.Video;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Correlation;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.AsyncResults;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

    using static Lantedor.Sentinel.Common.DataSet.VideoEventDataSet;

    /// <summary>
    /// Reports bookmark events as Datums with an empty location, because SupportsSpatialSearch is
    /// false and only time ranges are searchable.
    /// </summary>
    public sealed class BookmarksDataSource : VideoDataSource
    {
        /// <summary>
        /// Used both as the search parameter name and as the datum's additional parameter key.
        /// BuildDatum stores the bookmark's notes under it, ApplyAdditionalFilters maps it to
        /// DescriptionFilter, and GetDatumDescriptor uses it as the visible title.
        /// </summary>
        public const string Field_Query_Title = "Title";
        /// <summary>
        /// Shared by the camera search parameter, the report column, the datum's additional
        /// parameters and the descriptor's camera field, so renaming it changes all of them
        /// together.
        /// </summary>
        public const string Field_Query_CameraId = "CameraId";
        /// <summary>
        /// Key of the extended field that GetDatumDescriptor declares and that
        /// ProcessCorrelationExtendedFieldQuery looks for in AcceptedKeys; no datum ever stores a
        /// value under it.
        /// </summary>
        public const string Field_Thumbnail = "Thumbnail";

        #region Properties

        // The reason for setting the datatype to a fixed value and rendering the videobookmark Guid as a KPI is that
        // we couldn't find an easy way to locate a specific Guid resource string in .Net.
        public override Guid DataType => new Guid("{23760898-992D-4EE4-AFC6-737DEAA3B781}");

        public override string DataTypeName => VideoDataSource.TemplateString(2555);

        protected override bool IsEventDriven => true;

        protected override bool IsInitiallyEnabled => true;

        /// <summary>
        /// Paired with SupportsSpatialSearch being false, so queries are narrowed by TimeRange in
        /// ConvertQuery and never by location.
        /// </summary>
        protected override bool SupportsTemporalSearch => true;

        protected override bool SupportsSpatialSearch => false;

        /// <summary>
        /// Builds a new list on each read. Both parameters are required: the title allows only Like
        /// comparisons, and the camera allows only EqualTo against Camera entities. Their names
        /// must match the cases in ApplyAdditionalFilters, or the filter is logged as unknown and
        /// ignored.
        /// </summary>
        protected override IList<CorrelationSupportedSearchParameter> SupportedSearchParameters
        {
            get
            {
                var supportedParameters = new List<CorrelationSupportedSearchParameter>();

                supportedParameters.Add(
                    CorrelationSupportedSearchParameter.BuildString(
                            Field_Query_Title,
                            VideoDataSource.TemplateString(10095),
                            required: true)
                        .WithComparisons(ParameterComparison.Like));

                supportedParameters.Add(
                    CorrelationSupportedSearchParameter.BuildEntity(
                            Field_Query_CameraId,
                            VideoDataSource.TemplateString(8268),
                            required: true,
                            new List<EntityType>
                            {
                                EntityType.Camera
                            },
                            requiredById: null)
                        .WithComparisons(ParameterComparison.EqualTo));

                return supportedParameters;
            }
        }

        /// <summary>
        /// Declares three report columns, one of which, TimeZone, is hidden. BuildDatum always
        /// writes an empty string under Field_Description, so the notes appear through the Title
        /// key rather than this Description column.
        /// </summary>
        protected override IList<CorrelationReportColumn> ReportColumns
        {
            get
            {
                return new List<CorrelationReportColumn>
                {
                    new CorrelationReportColumn
                    {
                        FieldName = Field_Query_CameraId,
                        DisplayName = VideoDataSource.TemplateString(1450),
                        RenderType = FieldType.Kpi,
                        ValueType = UnderlyingType.Guid,
                        IsDisplayed = true
                    },
                    new CorrelationReportColumn
                    {
                        FieldName = Field_Description,
                        DisplayName = VideoDataSource.TemplateString(118),
                        RenderType = FieldType.Text,
                        ValueType = UnderlyingType.String,
                        IsDisplayed = true
                    },
                    new CorrelationReportColumn
                    {
                        FieldName = Field_TimeZone,
                        DisplayName = VideoDataSource.TemplateString(316),
                        RenderType = FieldType.Text,
                        ValueType = UnderlyingType.String,
                        IsDisplayed = false
                    },
                };
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Copies the caller's identity and time zone choice into a new bookmark query and sets
        /// only the optional values the caller actually supplied. Anything left unset keeps the
        /// BookmarkEventQuery default.
        /// </summary>
        internal Lantedor.Sentinel.Common.DataSet.Video.BookmarkEventQuery ConvertQuery(
            Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataSourceQuery query)
        {
            var bookmarkQuery = new Lantedor.Sentinel.Common.DataSet.Video.BookmarkEventQuery(query.UseDeviceTimeZone)
            {
                Instigator = query.Instigator,
                UserToImpersonate = query.UserToImpersonate,
                QueryEntities = query.QueryEntities
            };

            // A MaxResultsCount of zero or less counts as "not specified", so the query default
            // limit stays in place; for example, 0 leaves it unchanged and 500 replaces it.
            if (query.MaxResultsCount > 0)
            {
                bookmarkQuery.MaxResultsCount = query.MaxResultsCount;
            }

            if (query.TimeRange != null)
            {
                bookmarkQuery.TimeRange = query.TimeRange;
            }

            // The null-conditional check lets both a null collection and an empty one skip
            // filtering.
            if (query.AdditionalParameters?.Any() == true)
            {
                ApplyAdditionalFilters(bookmarkQuery, query.AdditionalParameters);
            }

            // Targets this archiver's role so the report manager sends the query where the
            // bookmarks are stored.
            bookmarkQuery.TargetRoles.Add(RoleId);

            return bookmarkQuery;
        }

        /// <summary>
        /// Loads event results data table into a list of Datums.
        /// </summary>
        /// <param name="resultDataTable">The temporary results table fetched from the query.</param>
        /// <returns>List of Datums.</returns>
        internal IList<Lantedor.Correlation.Datum> ConvertToDatums(VideoEventsDataTable resultDataTable, CultureInfo culture)
        {
            // A null table gives an empty list. Each row that BuildDatum rejects is logged and
            // skipped, so the result never has more entries than the table has rows.
            var result = new List<Lantedor.Correlation.Datum>();

            if (resultDataTable is not null)
            {
                foreach (VideoEventsRow row in resultDataTable.Rows)
                {
                    if (BuildDatum(row, culture, out var datum))
                    {
                        result.Add(datum);
                    }
                    else
                    {
                        Logger.TraceWarning("VideoEventsRow could not be converted into a datum. Missing basic fields.");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Build a Datum from the specified Event information.
        /// </summary>
        /// <param name="row">Row containing information on the event in question.</param>
        /// <param name="datum">Built Datum.</param>
        /// <returns>
        /// Booleand stating if buildind the datum succeeded.
        /// </returns>
        private bool BuildDatum(
            VideoEventsRow row,
            CultureInfo culture,
            out Lantedor.Correlation.Datum datum)
        {
            // BuildKey's result becomes the datum's SourceId, so a null, empty or whitespace key
            // makes the row unusable and BuildDatum returns false.
            string surveillanceId = BuildKey(row);

            if (surveillanceId != null && !string.IsNullOrWhiteSpace(surveillanceId))
            {
                // A row without an event time gets DateTime.MinValue rather than being rejected.
                // Otherwise the time is converted to UTC, and DateTime.ToUniversalTime treats an
                // Unspecified kind as local time.
                DateTime timeStamp = DateTime.MinValue;
                if (!row.IsEventTimeNull())
                {
                    timeStamp = row.EventTime.ToUniversalTime();
                }

                // AdditionalParameters holds only strings, so the camera Guid is stored in its
                // formatted string form below.
                var addParams = new Dictionary<string, string>();
                string description = string.Empty;
                if (!row.IsNotesNull())
                {
                    description = row.Notes;
                }

                if (!row.IsTimeZoneNull())
                {
                    addParams.Add(Field_TimeZone, row.TimeZone);
                }

                if (!row.IsCameraGuidNull())
                {
                    addParams.Add(Field_Query_CameraId, CorrelationDataSource.Format.ToStringDetail(row.CameraGuid));
                }

                // Title is always present, even when Notes is null, in which case it is an empty
                // string; Description is always written empty.
                addParams.Add(Field_Query_Title, description);
                addParams.Add(Field_Description, string.Empty);

                // DataType is the fixed Guid from the property, Location is empty because spatial
                // search is unsupported, and SourceRole ties the datum back to this archiver role.
                datum = new Lantedor.Correlation.Datum()
                {
                    SourceRole = RoleId,
                    DataType = DataType, // Hardcoded to avoid rendering a Guid as text
                    Location = Coordinate.Empty,
                    TimestampUtc = timeStamp,
                    SourceId = surveillanceId,
                    AdditionalParameters = addParams,
                };

                return true;
            }

            datum = null;

            return false;
        }

        #endregion

        #region Query

        /// <summary>
        /// Describes how the UI renders a bookmark datum: the title comes from the Title key, the
        /// timestamp is shown in local time through an expression on TimestampUtc, and the
        /// thumbnail field is an extended query field under the Thumbnail key, which is loaded
        /// separately from the datum.
        /// </summary>
        protected override DatumVisualModel GetDatumDescriptor()
        {
            return new DatumVisualModel()
            {
                IsVisible = true,
                ForegroundColor = FieldTemplate.BuildStringTemplate("white"),
                Title = FieldTemplate.BuildPropertyTemplate(Field_Query_Title),
                Description = FieldTemplate.BuildPropertyTemplate(Field_Description),
                Icon = IconTemplate.BuildShapeTemplate("M0,0 M24,24 M6 5.03381C6 3.91057 6.89543 3 8 3H16C17.1046 3 18 3.91057 18 5.03381V19.9811C18 20.8702 16.9569 21.3312 16.3177 20.7245L12.6823 17.2741C12.2981 16.9095 11.7019 16.9095 11.3177 17.2741L7.68232 20.7245C7.0431 21.3312 6 20.8702 6 19.9811V5.03381Z"),
                Fields = new List<KeyValuePair<string, FieldTemplate>>()
                {
                    new (VideoDataSource.TemplateString(2528), FieldTemplate.BuildPropertyTemplate(Field_Query_CameraId, FieldType.Kpi)),
                    new (VideoDataSource.TemplateString(2045), FieldTemplate.BuildPropertyTemplate(Field_ArchiveSourceId, FieldType.Kpi)),
                    new (VideoDataSource.TemplateString(2332), FieldTemplate.BuildExpressionTemplate("ASDATETIME(TimestampUtc).ToLocalTime().ToString()")),
                    new (VideoDataSource.TemplateString(6688), FieldTemplate.BuildExtendedQueryFieldTemplate(Field_Thumbnail, FieldType.Snapshot)),
                },
                ResourceDictionary = DefaultResourceDictionary,
            };
        }

        /// <summary>
        /// Runs the bookmark query and streams each non-empty batch of datums to rowsReady as each
        /// result arrives, instead of gathering them all first; datumCount is used only for the
        /// final debug trace.
        /// </summary>
        protected override async Task ProcessCorrelationQuery(
            Lantedor.Sentinel.Common.DataSet.Correlation.CorrelationDataSourceQuery query,
            Action<IList<Lantedor.Correlation.Datum>> rowsReady,
            CancellationToken cancellation)
        {
            Logger.Debug?.TraceMethod("Received query");

            int datumCount = 0;
            // An empty CultureName falls back to the current UI culture. A name that is not empty
            // is passed to the CultureInfo constructor, which throws CultureNotFoundException for
            // an unknown name.
            CultureInfo culture = string.IsNullOrEmpty(query.CultureName) ?
                Sentinel.Resources.TLanguage.CurrentCulture : new CultureInfo(query.CultureName);

            BookmarkEventQuery bookmarkQuery = this.ConvertQuery(query);

            // The query runs with a 30000 ms, or 30 second, timeout and the caller's cancellation
            // token. Each result event is handled separately and only its first table is read.
            foreach (ReportQueryResultReceivedEventArgs result in (await Proxy.ReportManager.QueryAsync(bookmarkQuery, TimeSpan.FromMilliseconds(30000), cancellation))?.Results)
            {
                // The as-cast yields null when the first table is not a VideoEventsDataTable;
                // ConvertToDatums then returns an empty list and nothing is reported for that
                // result.
                var dataSet = result.Result.Tables[0] as VideoEventDataSet.VideoEventsDataTable;
                IList<Lantedor.Correlation.Datum> datums = this.ConvertToDatums(dataSet, culture);
                // Empty batches are not forwarded, so rowsReady receives only lists with at least
                // one datum.
                if (datums.Any())
                {
                    datumCount += datums.Count();
                    rowsReady(datums);
                }
            }

            Logger.TraceDebug($"Correlation query resulted in {datumCount} records");
        }

        /// <summary>
        /// Answers a thumbnail request for one datum. It reports base64 thumbnails keyed by the
        /// same OriginalId, so the caller can match them to that datum, and it reports nothing when
        /// the request is unusable or fails.
        /// </summary>
        protected override async Task ProcessCorrelationExtendedFieldQuery(CorrelationDataSourceExtendedFieldQuery query, Action<IList<CorrelationExtendedFieldResult>> rowsReady, CancellationToken cancellation)
        {
            // Only the first field that accepts the Thumbnail key is served; any other requested
            // fields are ignored.
            var extendedField = query.Fields.FirstOrDefault(f => f.AcceptedKeys.Contains(Field_Thumbnail));
            if (extendedField is null)
            {
                Logger?.TraceWarning("Received an extended query, but no extended fields were specified");
                return;
            }

            // The request's OriginalId must deconstruct into both a camera id and an event time.
            // If the call fails or either part is missing, the method only logs a warning, and
            // rowsReady is never called.
            if (!DeconstructKey(extendedField.OriginalId, out var cameraId, out var expectedEventTime, out var _)
                || cameraId is null || expectedEventTime is null)
            {
                Logger?.TraceWarning($"Could not deconstruct key, or key is incomplete. Camera ID set: {cameraId.HasValue}, Event time set: {expectedEventTime.HasValue}");
            }
            else
            {
                // Carries the caller's identity and time zone choice over from the extended query,
                // as ConvertQuery does for bookmark queries.
                ThumbnailQuery thumbnailQuery = new(query.UseDeviceTimeZone)
                {
                    Instigator = query.Instigator,
                    UserToImpersonate = query.UserToImpersonate,
                };

                // The target role is the archiver, where the videos are stored
                thumbnailQuery.TargetRoles.Add(RoleId);

                // Add timestamp and reference to the event we want a thumbnail from
                thumbnailQuery.AddTimestamp(cameraId.Value, expectedEventTime.Value, 150);

                // Any exception from the query or from reading results is logged and swallowed, so
                // a failed thumbnail lookup never propagates to the correlation engine.
                try
                {
                    // Unlike the main bookmark query, no explicit timeout is passed here, only the
                    // cancellation token.
                    ReportQueryAsyncResult result = await Proxy.ReportManager.QueryAsync(thumbnailQuery, cancellationToken: cancellation);

                    // Thumbnails from every result event are collected first and reported together
                    // in one call.
                    List<CorrelationExtendedFieldResult> allResults = new();
                    foreach (ReportQueryResultReceivedEventArgs data in result?.Results)
                    {
                        // The thumbnails are stored in a DataTable in a DataSet
                        ThumbnailDataSet.ThumbnailsDataTable? thumbnails = (data.Result as ThumbnailDataSet)?.Thumbnails;

                        foreach (ThumbnailDataSet.ThumbnailsRow row in thumbnails.Rows)
                        {
                            // Rows without image bytes are skipped. Each remaining row becomes one
                            // result with base64 content under the Thumbnail key, so several rows
                            // give several results with the same OriginalId.
                            if (!row.IsThumbnailNull())
                            {
                                var thumbnailBase64 = Convert.ToBase64String(row.Thumbnail);

                                allResults.Add(new()
                                {
                                    Content = thumbnailBase64,
                                    Key = Field_Thumbnail,
                                    OriginalId = extendedField.OriginalId,
                                    SourceRole = RoleId,
                                });
                            }
                        }
                    }

                    // As in ProcessCorrelationQuery, an empty result list is not reported.
                    if (allResults.Any())
                    {
                        rowsReady(allResults);
                    }
                }
                catch (Exception ex)
                {
                    Logger?.TraceError(ex, "Error retrieving bookmark thumbnails.");
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Apply the specified filters to the query, as originaly specified in the condition
        /// we're processing.
        /// </summary>
        /// <param name="bookmarkQuery">The Archiver query being processed</param>
        /// <param name="additionalParameters">Additional filters specified in the condition</param>
        private void ApplyAdditionalFilters(BookmarkEventQuery bookmarkQuery, System.Collections.ObjectModel.Collection<CorrelationSearchParameter> additionalParameters)
        {
            // Parameters are grouped by field name and only the first value in each group is used.
            // For example, two Title parameters with the values "door" and "gate" set
            // DescriptionFilter to "door", because GroupBy keeps the source order. Unknown field
            // names are logged and otherwise ignored.
            foreach (var group in additionalParameters.GroupBy(p => p.FieldName))
            {
                switch (group.Key)
                {
                    case Field_Query_Title:
                        bookmarkQuery.DescriptionFilter = group.First().Value;
                        break;
                    case Field_Query_CameraId:
                        this.ApplyCameraFilter(bookmarkQuery, group.First().Value);
                        break;
                    default:
                        Logger.TraceWarning("Trying to apply an unknown correlation condition filter: " + group.Key);
                        break;
                }
            }
        }

        #endregion
    }
}
