using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Reporting;
using Lantedor.Platform.Reporting.Filters;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.FeatureManagement;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    /// <summary>
    /// Defines the settings of the LPR reads report.
    /// </summary>
    [XmlRoot]
    public class LprReadsReportFilter : LprReportFilter
    {
        #region Properties

        /// <summary>
        /// A criteria on rules
        /// </summary>
        [XmlElement(IsNullable = true), ReportFilter(915, false,
typeof(EntityFilter),
typeof(EntityBrowserFlatView),
             EntityType.ExtensionNonPermittedPolicy,
            EntityType.ExtensionAutoVuHighwayPostedSpeed,
            EntityType.ExtensionVehicleSpeed,
             EntityType.ExtensionMaximumSpeed,
             WarningMode.DontWarn)]
        public EntityCriteria Rules
        {
            // Execute uses only the included entities of this criterion, and ids that no longer
            // resolve are skipped.
            get; set;
        }

        /// <summary>
        /// The filter offers custom fields defined for reader and LPR entities, and Execute adds
        /// all of their values to the query.
        /// </summary>
        [XmlElement(IsNullable = true), ReportFilter(1823, false, typeof(CustomFieldFilter), EntityType.Reader, EntityType.Lpr)]
        public CustomFieldCriteria CustomFields
        {
            get;
            set;
        }

        /// <summary>
        /// This annotation field filter is used to filter reads report on vehicle make in cities that have activated 
        /// the enchanced SharpAnalytics reports license plate zoning settings.
        /// </summary>
        [XmlElement(IsNullable = true),
        ReportFilter(16648, false, typeof(VehicleMakerFilter)),
        ReportFields("MD_Vehicle_x0020_Make"),
        AssociatedFeatureFlagAttribute(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
        public VehicleMakerCriteria VehicleMake
        {
            // The report applies this only when the configured metadata contains a field named
            // VehicleMake, and otherwise it is ignored without notice.
            get;
            set;
        }

        /// <summary>
        /// This annotation field filter is used to filter reads report on vehicle type in cities that have activated 
        /// the enchanced SharpAnalytics reports license plate zoning settings.
        /// </summary>
        [XmlElement(IsNullable = true),
        ReportFilter(16523, false, typeof(VehicleTypeFilter)),
        ReportFields("MD_Vehicle_x0020_Type"),
        AssociatedFeatureFlagAttribute(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
        public VehicleTypeCriteria VehicleType
        {
            // The report applies this only when the configured metadata contains a field named
            // VehicleType, and the selected types are sent as comma-separated values.
            get;
            set;
        }


        /// <summary>
        /// A criteria on metadata
        /// </summary>
        [XmlElement(IsNullable = true), ReportFilter(3594, false, typeof(MetadataFilter), MetadataType.AutoVuStudio)]
        public MetadataCriteria Metadata
        {
            // Entries with empty text are skipped, and the whole criterion is ignored when the
            // settings hold no metadata list.
            get; set;
        }

        /// <summary>
        /// A criteria on hit
        /// </summary>
        [XmlElement(IsNullable = true), ReportFilter(10908, false, typeof(IsHitCriterionFilter))]
        public BooleanCriteria IsHitCriterion
        {
            // A null criterion adds no hit filter, so reads are returned whether or not they are
            // hits.
            get; set;
        }

        /// <summary>
        /// This annotation field filter is used to filter reads report on vehicle color in cities that have activated 
        /// the enchanced SharpAnalytics reports license plate zoning settings.
        /// </summary>
        [XmlElement(IsNullable = true), 
        ReportFilter(16522, false, typeof(VehicleColorFilter)), 
        ReportFields("MD_Vehicle_x0020_Color"),
        AssociatedFeatureFlagAttribute(typeof(LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports), "EnhancedSharpAnalyticsInReportsEnabled", false)]
        public VehicleColorCriteria VehicleColor
        {
            // The report applies this only when the configured metadata contains a field named
            // VehicleColor.
            get;
            set;
        }


        /// <summary>
        ///Collection of enhanced search criterias
        /// </summary>
        [XmlArray(IsNullable = true), 
        AssociatedFeatureFlagAttribute(typeof(LicensePlateManagementFeatureFlags.EnhancedSearchReports), "IsEnhancedSearchReportsEnabled", false)]
        public List<EnhancedCriteria> EnhancedCriterias
        {
            get;
            set;
        }

        #endregion Properties
    }
}
