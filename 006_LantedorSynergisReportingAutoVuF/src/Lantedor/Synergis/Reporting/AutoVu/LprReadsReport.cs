/*
 * Builds and starts the reads report query from the report's filter. Execute runs the base setup,
 * then copies each non-null criterion of the LprReadsReportFilter into the ReadsReportQuery. These
 * criteria are patroller entities, event time, rules, users, custom fields, plates, regions,
 * imported time, annotation and metadata values, and the hit and protected flags. It then starts
 * the query through the report manager and keeps the returned cookie. CreateReportFilter and
 * CreateReportQuery supply the instances that Execute casts back to their concrete types. The
 * annotation and metadata steps read the license plate management settings from the system
 * configuration to choose how each value is matched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lantedor.FeatureManagement;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.LicensePlateManagement.postDataSet2014;
using Lantedor.Platform.Common.RuntimeProduct;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Diagnostics;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Enumerations;
using static Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.AutoVu.Workspace;
using Lantedor.Synergis.Reporting.Filters;
using Lantedor.LicensePlateManagement.Resources.Images;
using Lantedor.Windows.Controls.Workspace;
using Lantedor.Directory.Proxy.Helpers;
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.Helpers;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Defines the report to query.
    /// </summary>
    [ReportAttribute(
        "{D3C3DC0B-7766-4491-A7E4-0AC66EBE0392}",
        ResourceId.LprReadsReportName,
        "{789E8929-5211-47bc-B834-2F27513D332C}",
        (int)SmallImage.LprReadsReport,
        (int)LargeImage.ReadReports,
    ResourceId.CriteriaHelpFile,ResourceId.ReportHelpFile,TechnologyType.LicensePlateManagement)]
    [ReportPageLayoutAttribute(PageLayout.Landscape)]
    [ExportFullReportAttribute]
    [DrillDown(EntityType.Plate, (byte)PlateReportMode.LprReads)]
    [DrillDown(EntityType.Patroller)]
    [DrillDown(EntityType.Lpr)]
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [PrivilegeSecurity("{9bf029f4-5402-45be-b283-9fc5cd5da7cb}")] // Read Reports Privilege (AutoVu)
    public partial class LprReadsReport : AutoVuFederatedReadsMergeReport
    {
        #region Properties
        #endregion Properties

        #region Constructors
        #endregion Constructors

        #region Members

        /// <summary>
        /// Executes this  report.
        /// </summary>
        public override void Execute()
        {
            // The base setup runs before the query is filled in. The casts below rely on Filter
            // and ReportQuery being the objects built by CreateReportFilter and CreateReportQuery,
            // and the hard cast throws if the query is of another type.
            base.Execute();

            var typedFilter = Filter as LprReadsReportFilter;
            ReadsReportQuery typedQuery = (ReadsReportQuery)ReportQuery;
            // Clears any total count left from a previous execution before the new query is built.
            TotalCount = null;

            if (typedFilter.Patrollers != null)
            {
                // When expansion is required, the included and excluded lists go to the query
                // unchanged. Otherwise each included guid is looked up and added with its entity
                // type, and a guid whose entity is not found is skipped without error.
                if (typedFilter.Patrollers.RequiresExpansion)
                {
                    typedQuery.SetExpansion(typedFilter.Patrollers.IncludedEntities, typedFilter.Patrollers.ExcludedEntities);
                }
                else
                {
                    foreach (Guid readerGuid in typedFilter.Patrollers.IncludedEntities)
                    {
                        IBOEntity reader = Proxy.EntityManager.GetEntity<IBOEntity>(readerGuid);

                        if (reader != null)
                        {
                            typedQuery.AddEntityToQuery(readerGuid, reader.Type);
                        }
                    }
                }
            }

            if (typedFilter.EventTime != null)
            {
                // The event time criterion is converted by FlattenTime and becomes the query's
                // main time range, unlike the imported time below, which is added as a separate
                // filter.
                typedQuery.TimeRange = FlattenTime(typedFilter.EventTime);
            }

            if (typedFilter.Rules != null)
            {
                // Rules and users are added the same way as non-expanded patrollers: only included
                // entities are read, and a guid that no longer resolves to an entity is dropped.
                foreach (var ruleGuid in typedFilter.Rules.IncludedEntities)
                {
                    var rule = Proxy.EntityManager.GetEntity<IBOEntity>(ruleGuid);
                    
                    if (rule != null)
                    {
                        typedQuery.AddEntityToQuery(ruleGuid, rule.Type);
                    }
                }
            }

            if (typedFilter.Users != null)
            {
                foreach (var userGuid in typedFilter.Users.IncludedEntities)
                {
                    var user = Proxy.EntityManager.GetEntity<IBOEntity>(userGuid);
                    
                    if (user != null)
                    {
                        typedQuery.AddEntityToQuery(userGuid, user.Type);
                    }
                }
            }

            if (typedFilter.CustomFields != null)
            {
                typedQuery.CustomFields.AddRange(typedFilter.CustomFields.FilterValues);
            }

            if (typedFilter.Plate != null)
            {
                // The plate text is split on the separators PlateValidator accepts and each piece
                // is trimmed. The values are combined with OR, so a read matching any one of them
                // passes. IsPartial switches every value from an exact match to a Contains match.
                var plates = PlateValidator.SplitPlateListOnValidSeparators(typedFilter.Plate.Plate).Select(p => p.Trim());
                typedQuery.FilterManager.AddOrUpdateFilter(
                    ReadFilter.LicensePlate,
                    new Collection<string>(plates.ToList()),
                    ReportQueryFilters.ExpressionType.OrExpression,
                    typedFilter.Plate.IsPartial ? FieldRangeType.Contains : FieldRangeType.EqualsTo);


            }
            // An empty region list adds no location filter at all. Each region is cloned and given
            // a consistent curve orientation, and the resulting polygons are combined with OR, so
            // a read inside any one of them matches.
            if (typedFilter.Regions != null && typedFilter.Regions.Regions.Count > 0)
            {
                var regions = new Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.PolygonCollection();
                foreach (var reg in typedFilter.Regions.Regions)
                {
                    regions.Add(reg.Clone().EnsureCurveOrientation());
                }
                typedQuery.FilterManager.AddOrUpdateFilter(
                    PositionFilter.Location,
                    regions,
                    ReportQueryFilters.ExpressionType.OrExpression,
                    FieldRangeType.EqualsTo);
            }
            // The imported time is matched with a time-range comparison on the read's imported
            // time field, independently of the event time range.
            if (typedFilter.ImportedEventTime != null)
            {
                typedQuery.FilterManager.AddOrUpdateFilter(
                    ReadFilter.ImportedTime,
                    FlattenTime(typedFilter.ImportedEventTime),
                    ReportQueryFilters.ExpressionType.OrExpression,
                    FieldRangeType.IsInTimeRangeFieldRange);
            }

            // Vehicle type, color and make are added here. That helper logs and swallows its own
            // failures, so Execute still continues without those filters.
            AddPromotedSearchFilterAnnotationFieldToQuery(typedFilter, typedQuery);

            if (typedFilter.Metadata != null)
            {
                // GetLicensePlateManagementSettings throws when the system configuration is
                // missing. This call is not inside a try block, so that exception leaves Execute
                // before the query is started.
                SystemConfigurationXml xml = GetLicensePlateManagementSettings();
                if (ConfigSettingsContainsMetadatas(xml))
                {
                    var metadataList = xml.ReportSettings.MetadataValues;

                    foreach (var item in typedFilter.Metadata.Values)
                    {
                        // Add the value filter only if the text field is not empty
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            Metadata metadata = metadataList.Find(m => m.FieldName == item.Key);
                            // A metadata field that maps to a configured custom field guid is
                            // filtered by that guid and the raw value. Any other field, including
                            // one whose guid is Guid.Empty, is filtered as an annotation keyed by
                            // field name, with its value converted to comma-separated form.
                            if (metadata != null && metadata.CustomFieldGuid != Guid.Empty)
                            {
                                typedQuery.FilterManager.AddOrUpdateFilter(
                                    ReadFilter.CustomFieldValue,
                                    new KeyValuePair<Guid, string>(metadata.CustomFieldGuid, item.Value),
                                    ReportQueryFilters.ExpressionType.OrExpression,
                                    FieldRangeType.EqualsTo);
                            }
                            else
                            {
                                string formattedValue = StringFormatter.ConvertToCommaSeparatedValues(item.Value);

                                typedQuery.FilterManager.AddOrUpdateFilter(
                                   ReadFilter.Annotation,
                                   new KeyValuePair<string, string>(item.Key, formattedValue),
                                   ReportQueryFilters.ExpressionType.OrExpression,
                                   FieldRangeType.EqualsTo);
                            }
                        }
                    }
                }
            }

            // The hit and protected filters are added only when their criterion object exists, and
            // the criterion's Value is compared for equality.
            if (typedFilter.IsHitCriterion != null)
            {
                typedQuery.FilterManager.AddOrUpdateFilter(
                    ReadFilter.IsHit,
                    typedFilter.IsHitCriterion.Value,
                    ReportQueryFilters.ExpressionType.OrExpression,
                    FieldRangeType.EqualsTo);
            }

            if (typedFilter.IsProtectedCriterion != null)
            {
                typedQuery.FilterManager.AddOrUpdateFilter(
                    ReadFilter.IsProtected,
                    typedFilter.IsProtectedCriterion.Value,
                    ReportQueryFilters.ExpressionType.OrExpression,
                    FieldRangeType.EqualsTo);
            }


            // Only metadata is requested for images. The cookie returned by BeginReportQuery is
            // stored so later calls can refer to this query.
            typedQuery.RetrieveImagesOptions = RetrieveImagesOptions.JustMetadata;
            Cookie = Proxy.ReportManager.BeginReportQuery(typedQuery, Timeout);
        }

        protected override ReportFilterBase CreateReportFilter()
        {
            return new LprReadsReportFilter();
        }

        protected override IQuery CreateReportQuery()
        {
            var typedFilter = Filter as LprReadsReportFilter;
            // Device time zones are used only when all three conditions hold: the current user has
            // QueryUsingDeviceTimeZones, the filter exists, and its event time is absolute. For
            // example, a relative event time such as a recent span passes false even for such a
            // user.
            var query = new ReadsReportQuery(Proxy.EntityManager.CurrentUser.QueryUsingDeviceTimeZones &&
                                                   typedFilter != null && typedFilter.EventTime != null && typedFilter.EventTime.IsAbsolute
                                                           );
            // Caps the number of rows the query may return at the report's MaximumResultCount.
            query.MaxResultsCount = MaximumResultCount;
            return query;
        }

        /// <summary>
        /// Each vehicle criterion becomes an annotation filter only when it is set and the settings
        /// list a metadata entry with that field name. Missing settings are logged as a warning.
        /// Any exception, including the one thrown by GetLicensePlateManagementSettings, is logged
        /// rather than rethrown.
        /// </summary>
        private void AddPromotedSearchFilterAnnotationFieldToQuery(LprReadsReportFilter filter, ReadsReportQuery query)
        {
            try
            {
                var xml = GetLicensePlateManagementSettings();

                if (ConfigSettingsContainsMetadatas(xml))
                {
                    if (filter.VehicleType != null)
                    {
                        if (IsFieldNameIncludedInMetadatasAnnotations(xml, VehicleType))
                        {
                            IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleType);
                        }
                    }

                    if (filter.VehicleColor != null)
                    {
                        if (IsFieldNameIncludedInMetadatasAnnotations(xml, VehicleColor))
                        {
                            IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleColor);
                        }
                    }

                    if (filter.VehicleMake != null)
                    {
                        if (IsFieldNameIncludedInMetadatasAnnotations(xml, VehicleMake))
                        {
                            IncludeSearchFilterToAnnotationFieldSearch(query, filter, VehicleMake);
                        }
                    }
                }
                else
                {
                    Logger.TraceWarning("Could not fetch the list of MetaData from the license plate management config settings. This will prevent the annotation field filters to not be included in the reads reports");
                }
            }
            catch (Exception e)
            {
                Logger.TraceWarning(e, "Something wrong happened when trying to include annotation field search filter to the reads report query");
            }
        }

        private bool ConfigSettingsContainsMetadatas(SystemConfigurationXml xml)
        {
            // Guards the whole chain of settings objects, so callers can safely read
            // ReportSettings.MetadataValues when this returns true.
            return (xml != null && xml.ReportSettings != null && xml.ReportSettings.MetadataValues != null);
        }

        private SystemConfigurationXml GetLicensePlateManagementSettings()
        {
            IBOSystemConfiguration sysConfig = Proxy.EntityManager.SystemConfiguration;

            // A missing system configuration is reported by an exception rather than by returning
            // null.
            if (sysConfig != null)
            {
                return LicensePlateManagementHelper.GetLicensePlateManagementSettings(sysConfig);

            }
            else
                throw new Exception("No license plate management settings could be founds. A problem contacting proxy or deserializing problem could have happened");
        }

        private void IncludeSearchFilterToAnnotationFieldSearch(ReadsReportQuery query, LprReadsReportFilter filter, string annotationFieldName)
        {
            string searchValue;

            // Maps the field name to the matching filter list and joins it with
            // ConvertToCommaSeparatedValues. Callers check the matching filter property for null
            // first, because each case dereferences it. Any name other than the three handled ones
            // throws NotSupportedException.
            switch (annotationFieldName)
            {
                case VehicleType:
                    searchValue = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleType.Types);
                    break;
                case VehicleColor:
                    searchValue = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleColor.Colors);
                    break;
                case VehicleMake:
                    searchValue = StringFormatter.ConvertToCommaSeparatedValues(filter.VehicleMake.Makers);
                    break;
                default:
                    throw new NotSupportedException($"Trying to insert a non-valid search attribute to the metadata annotation field search for ReadsReportQuery");
            }

            query.FilterManager.AddOrUpdateFilter(ReadFilter.Annotation,
                                                    new KeyValuePair<string, string>(annotationFieldName, searchValue), 
                                                    ReportQueryFilters.ExpressionType.OrExpression,
                                                    FieldRangeType.EqualsTo);
        }

        private bool IsFieldNameIncludedInMetadatasAnnotations(SystemConfigurationXml systemConfiguration, string annotationFieldName)
        {
            // Matches field names with exact string equality. It assumes ReportSettings and
            // MetadataValues are non-null, which callers establish with
            // ConfigSettingsContainsMetadatas beforehand.
            return systemConfiguration.ReportSettings.MetadataValues.FirstOrDefault(m => m.FieldName == annotationFieldName) != null;
        }

        #endregion Members
    }
}
