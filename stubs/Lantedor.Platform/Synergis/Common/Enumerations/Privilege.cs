// Stand-in for the host's Lantedor.Synergis.Common.Enumerations.Privilege; the host is not shipped.
using System.Collections.Generic;
using Lantedor.FeatureManagement;

namespace Lantedor.Synergis.Common.Enumerations
{
    /// <summary>
    /// A privilege a user can be granted; each one is a single shared instance.
    /// </summary>
    public sealed class Privilege
    {
        public static readonly Privilege ModifyVideoUnits = new Privilege(nameof(ModifyVideoUnits));
        public static readonly Privilege ActivityTrailsReport = new Privilege(nameof(ActivityTrailsReport));
        public static readonly Privilege AllowAlarmManagement = new Privilege(nameof(AllowAlarmManagement));
        public static readonly Privilege AllowVideo = new Privilege(nameof(AllowVideo));
        public static readonly Privilege AllowVisitorManagement = new Privilege(nameof(AllowVisitorManagement));
        public static readonly Privilege AuditTrailsReport = new Privilege(nameof(AuditTrailsReport));
        public static readonly Privilege BlockUnblockCallReportTask = new Privilege(nameof(BlockUnblockCallReportTask));
        public static readonly Privilege BlockUnblockVideo = new Privilege(nameof(BlockUnblockVideo));
        public static readonly Privilege CertificateManagementSettings = new Privilege(nameof(CertificateManagementSettings));
        public static readonly Privilege ChangeOwnPassword = new Privilege(nameof(ChangeOwnPassword));
        public static readonly Privilege ChangeTileContext = new Privilege(nameof(ChangeTileContext));
        public static readonly Privilege ConvertExportedFiles = new Privilege(nameof(ConvertExportedFiles));
        public static readonly Privilege CredentialManagement = new Privilege(nameof(CredentialManagement));
        public static readonly Privilege DisplayEntityInSecurityDesk = new Privilege(nameof(DisplayEntityInSecurityDesk));
        public static readonly Privilege EditUserProperties = new Privilege(nameof(EditUserProperties));
        public static readonly Privilege HealthReport = new Privilege(nameof(HealthReport));
        public static readonly Privilege HotlistAndPermitEditor = new Privilege(nameof(HotlistAndPermitEditor));
        public static readonly Privilege IncidentBaseReportMC = new Privilege(nameof(IncidentBaseReportMC));
        public static readonly Privilege IncidentConfigurationTask = new Privilege(nameof(IncidentConfigurationTask));
        public static readonly Privilege IncidentMonitoringTask = new Privilege(nameof(IncidentMonitoringTask));
        public static readonly Privilege IncidentProfilesReportMC = new Privilege(nameof(IncidentProfilesReportMC));
        public static readonly Privilege IncidentReportMC = new Privilege(nameof(IncidentReportMC));
        public static readonly Privilege IncidentsReport = new Privilege(nameof(IncidentsReport));
        public static readonly Privilege LogicalViewTask = new Privilege(nameof(LogicalViewTask));
        public static readonly Privilege ManagePrivateTasks = new Privilege(nameof(ManagePrivateTasks));
        public static readonly Privilege MapDesignerTask = new Privilege(nameof(MapDesignerTask));
        public static readonly Privilege MapMonitoringTask = new Privilege(nameof(MapMonitoringTask));
        public static readonly Privilege ModifyDashboards = new Privilege(nameof(ModifyDashboards));
        public static readonly Privilege ModifyUserTasks = new Privilege(nameof(ModifyUserTasks));
        public static readonly Privilege None = new Privilege(nameof(None));
        public static readonly Privilege PointOfSaleReport = new Privilege(nameof(PointOfSaleReport));
        public static readonly Privilege PrintAndExportReports = new Privilege(nameof(PrintAndExportReports));
        public static readonly Privilege ReconcileInventories = new Privilege(nameof(ReconcileInventories));
        public static readonly Privilege RemoteSecurityDeskTask = new Privilege(nameof(RemoteSecurityDeskTask));
        public static readonly Privilege RunConfigTool = new Privilege(nameof(RunConfigTool));
        public static readonly Privilege Surveillance = new Privilege(nameof(Surveillance));
        public static readonly Privilege SystemStatusTask = new Privilege(nameof(SystemStatusTask));
        public static readonly Privilege SystemTask = new Privilege(nameof(SystemTask));
        public static readonly Privilege UnitDiscoveryTool = new Privilege(nameof(UnitDiscoveryTool));
        public static readonly Privilege UnitsConfigurationReport = new Privilege(nameof(UnitsConfigurationReport));
        public static readonly Privilege UpdateAccessControlUnitCertificate = new Privilege(nameof(UpdateAccessControlUnitCertificate));
        public static readonly Privilege UpdateVideoUnitCertificate = new Privilege(nameof(UpdateVideoUnitCertificate));
        public static readonly Privilege ViewCharts = new Privilege(nameof(ViewCharts));
        public static readonly Privilege ViewDashboards = new Privilege(nameof(ViewDashboards));
        public static readonly Privilege ViewUserTasks = new Privilege(nameof(ViewUserTasks));
        public static readonly Privilege ViewVisitors = new Privilege(nameof(ViewVisitors));

        Privilege(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The feature flags each privilege depends on (none are known to this stand-in).
        /// </summary>
        public static Dictionary<Privilege, AssociatedFeatureFlagAttribute[]> GetPrivilegesFeatureFlags() => new Dictionary<Privilege, AssociatedFeatureFlagAttribute[]>();

        public override string ToString() => Name;

        public static readonly Privilege MapEditLayers = new Privilege(nameof(MapEditLayers));
    }
}
