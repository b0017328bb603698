/*
 * Decides whether each client feature, identified by a GUID, should be offered, by combining the
 * feature manager's own answer, a fixed allowlist used in compact mode, and the system license
 * read from the datastore's system configuration. It also weighs user privileges, feature flags
 * and a few settings. Initialize must run first: it stores the workspace and its proxy, and hooks
 * disconnection so the cached configuration and license are dropped and re-read on the next query.
 * CheckAvailability asks IsAvailable about the GUID and, when that passes, sends known GUIDs to a
 * dedicated private check whose result replaces the generic one. Most license and privilege tests
 * pass by default while nobody is logged on or no license is loaded. The GUID lookup table is
 * built once per process by reflection and shared by all instances.
 */
using Lantedor.FeatureManagement;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.Configurations;
using Lantedor.Workspace;
using Lantedor.Workspace.Interfaces;
using Lantedor.Workspace.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lantedor.Synergis.Windows.Data.FeatureManager
{
    /// <summary>
    /// This method supports assembling the features.
    /// </summary>
    public class FeaturesAvailabilityHelper
    {
        #region Fields

        /// <summary>
        /// Maps the text of each string constant on FeaturesGuid to its parsed Guid. The static
        /// constructor fills it once, and every instance shares it. CheckAvailability indexes it
        /// with those constants, so the Dictionary indexer throws KeyNotFoundException for any
        /// constant that was not loaded into it, rather than returning a default.
        /// </summary>
        static readonly Dictionary<string, Guid> s_featureGuids = new Dictionary<string, Guid>();

        //Do not remove any Guid from this list
        static readonly List<Guid> m_scOnlineFeatures = new List<Guid>()
        {
            new Guid("EEC4CA5A-F324-4A4A-B817-7DACD8D8815E"),
            new Guid("510597E5-1F0F-4A54-BD66-42FF3A854C18"),
            new Guid("D491F8DE-4C00-4e68-A7D3-C7DC686AF9EB"),
            new Guid("9DE81582-7A8F-4C4F-AF7A-9D44B947C502"),
            new Guid("16da536e-c856-4d0d-ab27-d0130eafbe1d"),
            new Guid("9C20493C-96FE-41AF-BE80-56E8C75636A0"),
            new Guid("2F402417-882B-4BB7-BCD1-D574F179C062"),
            new Guid("8501AB32-4592-4170-9E93-465C90955DF8"),
            new Guid("6DB1DA6C-ACBD-4429-AEBE-B5E2A2E02DC8"),
            new Guid("5fda8299-48d2-413b-98da-f93c07964ddb"),
            new Guid("67A1ADFE-4ED7-4dc8-8EB1-FFAE0E154F5F"),
            new Guid("80446DDB-1A73-4A36-B272-5B48691981D7"),
            new Guid("9686AEC1-1E7E-4C34-B4F0-498C96E35FFB"),
            new Guid("C8A59B58-B5B0-4BE0-8A68-90A4B856A6B5"),
            new Guid("{5D526C9C-ADD1-4588-8C95-64EB7235BC68}"),
            new Guid("{F8D1F181-B11C-4FFA-AA44-1B9BAB48F332}"),
            new Guid("{4B7ED598-C1C5-4132-8381-AA7CC58CA412}"),
            new Guid("{2B6D7A26-B470-4C17-B0A9-CEC8A2503651}"),
            new Guid("{5996BA57-16B0-4E6E-8A78-CE8735EFFAA2}"),
            new Guid("{675081E8-71EE-4C67-A7E9-9CEE5717DE40}"),
            new Guid("{A872581D-EDDD-43C2-B2E9-B5ACDBAACF01}"),
            new Guid("{15BB8977-FE47-434E-99C5-E205C36EA801}"),
            new Guid("{14391F0C-3A56-4D2E-8919-CF6AF3378718}"),
            new Guid("{E1D8B38C-B8AC-4A7F-AC96-9367784EDBBA}"),
            new Guid("{21B2367B-2FAD-431A-A8BD-D8F614B557A7}"),
            new Guid("{26BFE55B-F589-4B11-934B-81EC84EBD118}"),
            new Guid("{19171CF6-B8A3-4EB6-8ECB-C52A0A1C8EFE}"),
            new Guid("{8A8E6BD8-4F99-4126-A7C6-8001B29563AA}"),
            new Guid("{34C05B57-C33A-4eed-BA10-979E4D196765}"),
            new Guid("{509E0B9A-D91F-4BFD-8A7E-8E16FEBF48E7}"),
            new Guid("{76BE13E8-26AC-4796-99EB-30D731BF78E0}"),
            new Guid("{9C028DC1-DF45-40ED-8113-C308736AE068}"),
            new Guid("{CC16FFCD-EF37-4F16-895F-BBD10989437B}"),
            new Guid("{F57BBA25-9E99-4466-B392-74211C8097BD}"),
            new Guid("{00C420E8-80DF-4D49-BC96-316B8B0C75E5}"),
            new Guid("{3E951E0E-C6AC-4845-87DE-C9F5563088F5}"),
            new Guid("{F5F02CE9-E00A-43D6-A63D-8337BEAC6E45}"),
            new Guid("{240C426B-60AF-494F-997C-48391FEA9E5C}"),
            new Guid("{B7923837-A0E9-4A16-9A87-5E923A2DE9B2}"),
            new Guid("{25BF4AD6-303D-40F0-A061-9C470193DA7F}"),
            new Guid("{22E0A115-08DB-42B0-A49A-4E1DC2278389}"),
            new Guid("{1C1BA9A0-1E2F-4988-93A9-BE422A24C5D7}"),
            new Guid("{E77E3785-6E1C-477C-AD64-EAB38F16D819}"),
            new Guid("{B85051D3-16F6-401D-9F14-9ED26DC0D6D4}"),
            new Guid("{80E8608D-B2EA-4673-BEBF-D52EF82E976E}"),
            new Guid("{99AAE552-714E-4DCA-8EBA-3C6EF9EBDDCD}"),
            new Guid("{14D20507-EFCA-44E5-86EC-E4D1198A5BA2}"),
            new Guid("{49B62F83-8CC0-40B9-9A3B-3A5B965C4EA0}"),
            new Guid("{90A3934D-5CE2-41af-B7E5-64F2EF33B48C}"),
            new Guid("{3D3A98C4-E6AA-487E-A12F-28FB8759920C}"),
            new Guid("{4B95DEE0-29ED-40c2-A301-C66F69693329}"),
            new Guid("{6C73D04E-D785-443C-BB51-2229D28DF458}"),
            new Guid("{8DF85FE9-E5CF-4173-B87E-0D91C898BEB6}")
        };
        
        /// <summary>
        /// Cached license copied from the system configuration. License sets it lazily, and
        /// OnWorkspaceDisconnected clears it so the next session reads its own license.
        /// </summary>
        ITLicenseInfo m_licenseInfo;
        /// <summary>
        /// Cached system configuration taken from the proxy's entity manager. SystemConfiguration
        /// sets it lazily, and OnWorkspaceDisconnected clears it so a new session does not reuse
        /// the old object.
        /// </summary>
        IBOSystemConfiguration m_systemConfiguration;

        #endregion

        #region Properties

        /// <summary>
        /// SystemConfiguration License
        /// </summary>
        ITLicenseInfo License
        {
            get
            {
                // A cached license is returned at once. A null result is never stored, so until
                // the configuration exposes a license, every read tries again instead of
                // remembering the absence.
                if (m_licenseInfo != null)
                    return m_licenseInfo;

                // The configuration and its License must both be non-null. Reading
                // SystemConfiguration here may itself fill m_systemConfiguration as a side effect.
                if (SystemConfiguration != null && SystemConfiguration.License != null)
                {
                    m_licenseInfo = SystemConfiguration.License;

                    return m_licenseInfo;
                }
                // Null means no license is loaded yet. Most checks below treat that as "not
                // restricted by license" and keep their default; a few strict checks return false
                // instead.
                return null;
            }
        }

        IBOSystemConfiguration SystemConfiguration
        {
            get
            {
                // Same lazy pattern as License: only a non-null configuration is cached, so a
                // missing one is looked up again on every access.
                if (m_systemConfiguration != null)
                    return m_systemConfiguration;

                // Reads Proxy.EntityManager directly, so Proxy must already be set by Initialize
                // before any license-dependent check reaches this getter.
                if (Proxy.EntityManager.SystemConfiguration != null)
                {
                    m_systemConfiguration = Proxy.EntityManager.SystemConfiguration;

                    return m_systemConfiguration;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the datastore proxy.
        /// </summary>
        IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets or sets the workspace.
        /// </summary>
        Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per process before first use of the type. Only public static fields with
        /// IsLiteral set are taken, which means const fields; static readonly fields have IsLiteral
        /// false and are left out of the table.
        /// </summary>
        static FeaturesAvailabilityHelper()
        {
            // Uses reflection to collect all fields defined inside the enum
            IEnumerable<FieldInfo> fieldInfoCollection = typeof(Lantedor.Sentinel.Common.Config.FeaturesGuid).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral);

            // For each field get the value as string and feed the dictionary
            foreach (FieldInfo fieldInfo in fieldInfoCollection)
            {
                // GetValue(null) works because the fields are static. The as-cast yields null for
                // any constant that is not a string, and the check below skips it.
                string guidStr = fieldInfo.GetValue(null) as string;

                if (guidStr != null)
                {
                    // Add throws on a repeated key, so two constants with identical text would
                    // fail type initialization. new Guid throws FormatException on text that is
                    // not a GUID, with the same result. Two spellings of one GUID, such as with
                    // braces or a different case, become separate keys mapping to equal Guid
                    // values.
                    s_featureGuids.Add(guidStr, new Guid(guidStr));
                }
            }
        }

        /// <summary>
        /// Called when the workspace is disconnected.
        /// </summary>
        /// <param name="sender">The object that sent the event arguments.</param>
        /// <param name="e">The event arguments.</param>
        void OnWorkspaceDisconnected(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs e)
        {
            // Clear all available cached items
            m_systemConfiguration = null;
            // With both caches null, the next License or SystemConfiguration read goes back to
            // Proxy.EntityManager. Values from the ended session are therefore never reused.
            m_licenseInfo = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks the availability of the specified GUID.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>True if available, false otherwise.</returns>
        public bool CheckAvailability(Guid guid)
        {
            // Starts permissive: when Initialize has not been called and there is no workspace,
            // every GUID is reported available without any check.
            bool isAvailable = true;

            // Everything below depends on the workspace set by Initialize. The private checks also
            // read Proxy, which Initialize takes from that same workspace.
            if (Workspace != null)
            {
                // Guid.ToString() gives the lowercase hyphenated form. IsAvailable parses it back
                // for the compact allowlist and passes the text as-is to the feature manager.
                isAvailable = IsAvailable(guid.ToString());

                // Specific checks run only when the generic check passed. Each one assigns its own
                // result, which may narrow it, compute it from another feature as
                // ApplianceInverted does, or fix it to false. A GUID that matches no branch keeps
                // the generic result.
                if (isAvailable)
                {
                    //Manage specific check
                    if (guid == s_featureGuids[FeaturesGuid.Reporting])
                        isAvailable = CheckReportingAvailability();
                    // This test and the Reporting one above are separate if statements, and the
                    // else-if chain starts on the next test. A Reporting or ActiveDirectory GUID
                    // therefore also walks the chain, and its own result stands as long as no
                    // later branch lists the same GUID.
                    if (guid == s_featureGuids[FeaturesGuid.ActiveDirectory])
                        isAvailable = CheckActiveDirectoryAvailability();
                    // From here the first matching branch wins. A GUID listed under two branches
                    // only ever reaches the first one, so order matters when entries are added.
                    if (guid == s_featureGuids[FeaturesGuid.ActiveDirectoryFeatureLicense])
                        isAvailable = CheckActiveDirectoryLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ActivityTrails])
                        isAvailable = CheckActivityTrailsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ActivityTrailsReport])
                        isAvailable = CheckActivityTrailsReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Alarm])
                        isAvailable = CheckAlarmAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AlarmMonitoring])
                        isAvailable = CheckAlarmMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AnalogMonitoring])
                        isAvailable = CheckAnalogMonitorAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Appliance])
                        isAvailable = CheckApplianceAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ApplianceInverted])
                        isAvailable = CheckApplianceInvertedAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ArchivingEvents])
                        isAvailable = CheckArchivingEventsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Audio])
                        isAvailable = CheckAudioAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AudioCamera])
                        isAvailable = CheckAudioCameraAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AuditTrails])
                        isAvailable = CheckAuditTrailsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AuditTrailsReport])
                        isAvailable = CheckAuditTrailsReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AutoVu])
                        isAvailable = CheckAutoVuAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AutoVuInventory])
                        isAvailable = CheckAutoVuInventoryAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AutoVuLicense])
                        isAvailable = CheckAutoVuLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AutoVuMapping])
                        isAvailable = CheckAutoVuMappingAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.BadgeManagement])
                        isAvailable = CheckBadgeAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.BadgeFeatureLicense])
                        isAvailable = CheckBadgeLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.CameraBlocking])
                        isAvailable = CheckCameraBlockingAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.CardRequest])
                        isAvailable = CheckCardRequestAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Charts])
                        isAvailable = CheckChartsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.WorkspaceSC])
                        isAvailable = CheckConfigToolAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.CustomField])
                        isAvailable = CheckCustomFieldAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.EdgeRecording])
                        isAvailable = CheckEdgeRecordingAvailability();

                    else if (guid == s_featureGuids[FeaturesGuid.EntityMonitoring])
                        isAvailable = CheckEntityMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.EntitySynchronizerFeature])
                        isAvailable = CheckEntitySynchronizerFeatureAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.EntitySynchronizersLicense])
                        isAvailable = CheckEntitySynchronizersLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HardwareAcceleration])
                        isAvailable = CheckHardwareAccelerationAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HardwareInventoryReport])
                        isAvailable = CheckHardwareInventoryReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HealthEventReport])
                        isAvailable = CheckHealthEventReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HealthMonitoring])
                        isAvailable = CheckHealthMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HealthStatisticsReport])
                        isAvailable = CheckHealthStatisticsReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HotAction])
                        isAvailable = CheckHotActionAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HotList])
                        isAvailable = CheckHotListAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HotListEditorSC])
                        isAvailable = CheckHotListEditorAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ImportIdentityManagement])
                        //SysConfig doesn't need Identity Management task because all the commands are in there somewhere else
                        isAvailable = false;
                    else if (guid == s_featureGuids[FeaturesGuid.ImportTool])
                        isAvailable = CheckImportToolAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentConfiguration])
                        isAvailable = CheckIncidentConfigurationAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentMonitoring])
                        isAvailable = CheckIncidentMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentReport])
                        isAvailable = CheckIncidentReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentReportMC])
                        isAvailable = CheckIncidentReportMCAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentBaseReportMC])
                        isAvailable = CheckIncidentBaseReportMCAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IncidentProfilesReportMC])
                        isAvailable = CheckIncidentProfilesReportMCAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Incidents])
                        isAvailable = CheckIncidentsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IntrusionDetection])
                        isAvailable = CheckIntrusionDetectionAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IntrusionDetectionLicense])
                        isAvailable = CheckIntrusionDetectionLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.IntrusionDetectionManagement])
                        isAvailable = CheckIntrusionDetectionManagementAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.LantedorUpdate])
                        isAvailable = CheckLabsLantedorUpdateAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.LogicalViewTaskSC])
                        isAvailable = CheckLogicalViewAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MissionControlIncidents])
                        isAvailable = CheckMissionControlIncidentsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MissionControlLicense])
                        isAvailable = CheckMissionControlIncidentsLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Macro])
                        isAvailable = CheckMacroAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MacroLicense])
                        isAvailable = CheckMacroLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MapDesignerTaskSC])
                        isAvailable = CheckMapDesignerAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MapMonitoringTaskSC])
                        isAvailable = CheckMapMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MlpiCapability])
                        isAvailable = CheckMlpiAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Monitoring])
                        isAvailable = CheckMonitoringAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureNetworkSC])
                        isAvailable = CheckNetworkAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Omnicast])
                        isAvailable = CheckOmnicastAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.OmnicastFeatureLicense])
                        isAvailable = CheckOmnicastLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.OutputBehavior])
                        isAvailable = CheckOutputBehaviorAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.OvertimeFeature])
                        isAvailable = CheckOvertimeAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.OvertimeParkingLotSC])
                        isAvailable = CheckOvertimeParkingLotAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ParkingManagementFeature])
                        isAvailable = CheckParkingManagementAvailability();
                    
                    else if (guid == s_featureGuids[FeaturesGuid.PartitionSC])
                        isAvailable = CheckPartitionAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.PermitFeature])
                        isAvailable = CheckPermitAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ArcGISEntitlement])
                        isAvailable = CheckMapArcGISLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCanAddMapComposedOfEntities])
                        isAvailable = CheckMapEntitiesImportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseMapAdvanced])
                        isAvailable = CheckMapAdvancedLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseMapBasic])
                        isAvailable = CheckMapBasicLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseMapStandard])
                        isAvailable = CheckMapStandardLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MobileSC])
                        isAvailable = CheckMobileAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.MobileLicenseSC])
                        isAvailable = CheckMobileLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.PermitRestrictionFleetFeature])
                        isAvailable = CheckPermitRestrictionAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.DuplicateReadsReport])
                        isAvailable = CheckDuplicateReadsReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.PluginEditorToolSC])
                        isAvailable = CheckPluginAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReaderFeatureLicense])
                        isAvailable = CheckReadersLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureRemoteSecurityDeskSC])
                        isAvailable = CheckRemoteSecurityDeskAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseRemoteSecurityDesk])
                        isAvailable = CheckRemoteSecurityDeskLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.RemotingServerSC])
                        isAvailable = CheckRemotingAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.SavedTasks])
                        isAvailable = CheckSavedTasksAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReportSC])
                        isAvailable = CheckSecurityDeskAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Synergis])
                        isAvailable = CheckSynergisAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseSynergis])
                        isAvailable = CheckSynergisLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.SystemConfigSC])
                        isAvailable = CheckSystemConfigAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.SystemStatusSC])
                        isAvailable = CheckSystemStatusAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.TargetPosReport])
                        isAvailable = CheckTargetPosReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ThreatLevel])
                        isAvailable = CheckThreatLevelAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureLicenseThreatLevel])
                        isAvailable = CheckThreatLevelLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.TimeZoneTaskSC])
                        isAvailable = CheckTimeZoneAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.UnitEnrollmentSC])
                        isAvailable = CheckUnitEnrollmentAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.VideoAnalytics])
                        isAvailable = CheckVideoAnalyticsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.VideoConvertExportedFiles])
                        isAvailable = CheckVideoConvertExportedFilesAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Visitors])
                        isAvailable = CheckVisitorsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.VisitorsLicense])
                        isAvailable = CheckVisitorsLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.VisitorManagementSC])
                        isAvailable = CheckVisitorManagementAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.VVTSC])
                        isAvailable = CheckVisualTrackingAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ZoneManager])
                        isAvailable = CheckZoneManagerAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.BlockVideoAccess])
                        isAvailable = CheckBlockVideoAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ProtectVideoAccess])
                        isAvailable = CheckProtectVideoAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AudioAnalyticsFeature])
                        isAvailable = CheckAudioAnalyticsAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.TemporaryCardAccess])
                        isAvailable = CheckTemporaryCardholderAccessAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.DESFireXMLToolSC])
                        isAvailable = CheckDESFireXMLToolAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.DESFireXMLLicense])
                        isAvailable = CheckDESFireXMLLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.Dashboard])
                        isAvailable = CheckDashboardAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.HealthMonitoringDashboard])
                        isAvailable = CheckHealthMonitoringDashboardAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.UnitAssistant])
                        isAvailable = CheckUnitAssistantAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.RenewExpiringCertificates])
                        isAvailable = CheckRenewExpiringCertificatesAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReverseTunnel])
                        isAvailable = CheckReverseTunnelAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReverseTunnelLicense])
                        isAvailable = CheckReverseTunnelLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReverseTunnelServer])
                        isAvailable = CheckReverseTunnelServerAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.ReverseTunnelServerLicense])
                        isAvailable = CheckReverseTunnelServerLicenseAvailability();

                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCanReadAutoVuData])
                        isAvailable = CheckPatrollerAvailability();

                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCommunicationUsesBaseLicence])
                        isAvailable = CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaBase);

                    else if (guid == s_featureGuids[FeaturesGuid.FeatureSupportsCommunicationsCallReportTask])
                        isAvailable = CheckCommunicationsCallReportTaskAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCommunicationUsesCommunicationPackage])
                        isAvailable = CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaCommunicationPackage);
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCommunicationUsesFullDuplexConnection])
                        isAvailable = CheckCommunicationsLicenseAvailability(LicenseItem.SipeliaFullDuplexConnection);
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureEnableCorrelation] || guid == s_featureGuids[FeaturesGuid.FeatureDefaultTextSearch])
                        isAvailable = CheckCorrelationLicenseAvailabilty();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureEnableAdvancedCorrelation])
                        isAvailable = CheckAdvancedCorrelationAvailabitilty();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationDefaultTextSearch])
                        isAvailable = CheckCorrelationDefaultTextSearchAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationMapSearch])
                        isAvailable = CheckCorrelationMapSearchAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationMapTimeline])
                        isAvailable = CheckCorrelationMapTimelineAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationVideoTimelineAugmentation])
                        isAvailable = CheckCorrelationVideoTimelineAugmentationAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationQrCode])
                        isAvailable = CheckCorrelationQrCodeAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCorrelationReport])
                        isAvailable = CheckCorrelationReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureCoincidenceReports])
                        isAvailable = CheckCoincidenceReportAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.AutomationRulesConfigurationSC])
                        isAvailable = CheckAutomationRulesConfiguration();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureIngestion] || guid == s_featureGuids[FeaturesGuid.FeatureIngestionLicense])
                        isAvailable = CheckIngestionLicenseAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureIngestionAddData])
                        isAvailable = CheckIngestionAddDataAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureIngestionCustomAction] ||
                            guid == s_featureGuids[FeaturesGuid.FeatureIngestionEventCustomAction] ||
                            guid == s_featureGuids[FeaturesGuid.FeatureIngestionRestCustomAction])
                        isAvailable = CheckIngestionCustomAction(guid);
                    else if (guid == s_featureGuids[FeaturesGuid.FeatureAggregationWidget])
                        isAvailable = CheckAggregationWidgetAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.UseEnhancedCardholderManagement])
                        isAvailable = CheckUseEnhancedCardholderManagementPluginAvailability();
                    else if (guid == s_featureGuids[FeaturesGuid.RemoveNeverExpireFromCardholdersAndCredentials])
                        isAvailable = CheckRemoveNeverExpireFromCardholdersAndCredentialsAvailability();

                    // WorkstationMgmtSC
                    else if (guid == s_featureGuids[FeaturesGuid.WorkstationMgmtSC])
                        isAvailable = CheckWorkstationManagementAvailability();
                }
            }
            
            // True when there is no workspace. Otherwise it is the generic feature-manager result,
            // replaced by at most one specific check from the chain, plus the two standalone tests
            // above it.
            return isAvailable;
        }

        /// <summary>
        /// Edge recording needs the EdgeRecording license flag, its own feature entry and full
        /// Omnicast availability, meaning the Omnicast entry plus the Omnicast license. These apply
        /// only while a user is logged on and a license is loaded; otherwise it reports true.
        /// </summary>
        private bool CheckEdgeRecordingAvailability()
        {
            bool isAvailable = true;
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                isAvailable = (License.EdgeRecording &&
                    IsAvailable(FeaturesGuid.EdgeRecording) && CheckOmnicastAvailability());
            }

            return isAvailable;
        }

        /// <summary>
        /// Must run before CheckAvailability does more than return true. It stores the workspace,
        /// takes Proxy from it and subscribes the cache-clearing handler. The workspace must be
        /// non-null, because its Proxy is read immediately.
        /// </summary>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            // The handler clears both caches, so the license read for one connection is not
            // carried into the next one.
            Workspace.Disconnected += OnWorkspaceDisconnected;
        }

        /// <summary>
        /// Determines whether a license item usage is greater than its max usage.
        /// </summary>
        /// <param name="licenseItem">A license item that could be used with the system configuration method <see cref="IBOSystemConfiguration.GetLicenseItemUsage"/>.</param>
        public bool IsLicenseExceeded(LicenseItem licenseItem)
        {
            // With no system configuration, usage cannot be measured, so the license is treated as
            // not exceeded.
            if (SystemConfiguration == null)
                return false;

            // Usage and maximum both come from the system configuration for the same item, and the
            // next line compares the two.
            int usage = SystemConfiguration.GetLicenseItemUsage(licenseItem);
            int maxUsage = SystemConfiguration.GetLicenseItemMaxUsage(licenseItem);
            // Either value being -1 makes the result false. Example: usage 12 and max 10 gives
            // true; usage 12 and max -1 gives false; usage 10 and max 10 gives false, because
            // equal usage is not over the limit.
            return usage > maxUsage && usage != -1 && maxUsage != -1;
        }

        /// <summary>
        /// Checks the reporting availability.
        /// </summary>
        private bool CheckReportingAvailability()
        {
            // Hidden in compact mode even when the feature manager allows it. IsAvailable already
            // applies the compact allowlist, and this adds a blanket exclusion that ignores that
            // list.
            return IsAvailable(FeaturesGuid.Reporting) && FeatureAvailabilityManager.IsSecurityCenterCompact == false;
        }

        /// <summary>
        /// Checks the active directory availability.
        /// </summary>
        private bool CheckActiveDirectoryAvailability()
        {
            // Needs both the feature entry and the directory license. CheckAvailability calls this
            // only after IsAvailable already passed for the same GUID, so that first test repeats
            // it.
            bool isAvailable = IsAvailable(FeaturesGuid.ActiveDirectory) &&
                CheckActiveDirectoryLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the active directory plugin license availability
        /// </summary>
        /// <returns>true if the feature is available, false if not</returns>
        private bool CheckActiveDirectoryLicenseAvailability()
        {
            bool isAvailable = true;
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // A zero count still counts as licensed when usage is over the maximum, so an
                // over-allowance system keeps the feature. Example: 0 licensed, usage 2, max 0
                // gives IsLicenseExceeded true, so the feature is available.
                isAvailable = License.iNumOfActiveDirectories > 0 || IsLicenseExceeded(LicenseItem.ActiveDirectories);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks activity trails availability.
        /// </summary>
        private bool CheckActivityTrailsAvailability()
        {
            // Also false when the proxy hides entity names or when no user is logged on. Here,
            // being logged off makes the result false, unlike the many license checks that default
            // to true.
            bool isAvailable = IsAvailable(FeaturesGuid.ActivityTrails) &&  Proxy != null &&
                Proxy.Login.IsLoggedOn && !Proxy.ObfuscateEntityNames;

            return isAvailable;
        }

        /// <summary>
        /// Checks activity trails report availability.
        /// </summary>
        private bool CheckActivityTrailsReportAvailability()
        {
            // Chains the base activity trails check, so the report inherits its login and
            // name-hiding conditions. It then adds the report's own entry and privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.ActivityTrailsReport) &&
                CheckActivityTrailsAvailability() && HasPrivilege(Privilege.ActivityTrailsReport);

            return isAvailable;
        }

        /// <summary>
        /// Checks the alarm availability.
        /// </summary>
        /// <returns></returns>
        private bool CheckAlarmAvailability()
        {
            // Alarms have no license or privilege condition of their own. AlarmMonitoring builds
            // on this result and adds a privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.Alarm);

            return isAvailable;
        }

        /// <summary>
        /// Checks the alarm monitoring availability.
        /// </summary>
        /// <returns></returns>
        private bool CheckAlarmMonitoringAvailability()
        {
            // Adds the alarm management privilege. HasPrivilege returns true before login, so at
            // that point the result reduces to the two feature entries.
            bool isAvailable = IsAvailable(FeaturesGuid.AlarmMonitoring) &&
                CheckAlarmAvailability() && HasPrivilege(Privilege.AllowAlarmManagement);

            return isAvailable;
        }

        /// <summary>
        /// Checks the analog monitor availability
        /// </summary>
        private bool CheckAnalogMonitorAvailability()
        {
            // Starts from the AnalogMonitoring entry and Omnicast availability. When logged on
            // with a license, it then ANDs in whether any camera kind is licensed or over its
            // limit. Before login, the camera condition is skipped.
            bool isAvailable = IsAvailable(FeaturesGuid.AnalogMonitoring) && CheckOmnicastAvailability();

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // Any one of the six terms is enough. Example: 0 cameras, 0 promotion cameras and
                // 3 custom cameras gives true; all counts zero with no limit exceeded gives false.
                isAvailable &= License.iNumOfCameras > 0 || License.NumberOfPromotionCameras > 0 || License.CustomCameras > 0 ||
                IsLicenseExceeded(LicenseItem.Cameras) || IsLicenseExceeded(LicenseItem.PromotionCameras) || IsLicenseExceeded(LicenseItem.CustomCameras);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the appliance availability.
        /// </summary>
        private bool CheckApplianceAvailability()
        {
            return IsAvailable(FeaturesGuid.Appliance);
        }

        /// <summary>
        /// Checks the appliance inverted availability.
        /// </summary>
        private bool CheckApplianceInvertedAvailability()
        {
            // The inverse of Appliance: true exactly when the Appliance entry is unavailable.
            // CheckAvailability reaches this only after IsAvailable passed for the
            // ApplianceInverted GUID itself.
            bool isAvailable = !IsAvailable(FeaturesGuid.Appliance);

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of the Archiving events
        /// </summary>
        /// <returns></returns>
        private bool CheckArchivingEventsAvailability()
        {
            // Archiving events depend on Omnicast, so a missing Omnicast entry or Omnicast license
            // hides them along with the video features.
            bool isAvailable = IsAvailable(FeaturesGuid.ArchivingEvents) && CheckOmnicastAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the audio availability
        /// </summary>
        /// <returns></returns>
        private bool CheckAudioAvailability()
        {
            bool isAvailable = IsAvailable(FeaturesGuid.Audio);

            return isAvailable;
        }

        /// <summary>
        /// Checks the audio camera availability
        /// </summary>
        /// <returns></returns>
        private bool CheckAudioCameraAvailability()
        {
            // Combines three conditions: the Audio entry, Omnicast (entry and license) and the
            // camera audio license flag. The AudioCamera entry itself is tested by
            // CheckAvailability's generic step before this is called.
            bool isAvailable = CheckAudioAvailability() && CheckOmnicastAvailability() && CheckAudioCameraLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the audio camera license availability
        /// </summary>
        /// <returns></returns>
        private bool CheckAudioCameraLicenseAvailability()
        {
            // Defaults to true, so the license restricts nothing until a user is logged on and a
            // license is loaded. The same default is used by most of the license checks in this
            // class.
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login, the CameraAudio flag alone decides the audio camera license part.
                isAvailable = License.CameraAudio;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks audit trails availability.
        /// </summary>
        private bool CheckAuditTrailsAvailability()
        {
            // Same conditions as activity trails, applied to the audit trails entry. It is false
            // before login and whenever entity names are hidden.
            bool isAvailable = IsAvailable(FeaturesGuid.AuditTrails) && Proxy != null &&
                Proxy.Login.IsLoggedOn && !Proxy.ObfuscateEntityNames;

            return isAvailable;
        }

        /// <summary>
        /// Checks audit trails report availability.
        /// </summary>
        private bool CheckAuditTrailsReportAvailability()
        {
            // The report inherits the audit trails conditions and adds its own entry and the audit
            // trails report privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.AuditTrailsReport) &&
                CheckAuditTrailsAvailability() && HasPrivilege(Privilege.AuditTrailsReport);

            return isAvailable;
        }

        /// <summary>
        /// Checks AutoVu inventory availability.
        /// </summary>
        private bool CheckAutoVuInventoryAvailability()
        {
            // Needs the inventory entry, AutoVu (entry plus license), MLPI capability and the
            // reconcile privilege. MLPI capability in turn needs parking facilities support in the
            // license.
            bool isAvailable = IsAvailable(FeaturesGuid.AutoVuInventory) && CheckAutoVuAvailability() && 
                CheckMlpiAvailability() && HasPrivilege(Privilege.ReconcileInventories);

            return isAvailable;
        }

        /// <summary>
        /// Checks AutoVu license availability.
        /// </summary>
        private bool CheckAutoVuLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a loaded license, AutoVuFeaturesEnabled alone decides. Before
                // that, AutoVu is not restricted by license.
                isAvailable = License.AutoVuFeaturesEnabled;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks AutoVu mapping availability.
        /// </summary>
        private bool CheckAutoVuMappingAvailability()
        {
            // Mapping needs AutoVu and IsAutoVuMappingSupported. The latter wants a nonzero
            // mapping count with AutoVu enabled, or a mapping limit that is exceeded.
            return CheckAutoVuAvailability() && IsAutoVuMappingSupported();
        }

        /// <summary>
        /// Checks AutoVu availability.
        /// </summary>
        private bool CheckAutoVuAvailability()
        {
            // The AutoVu gate is reused by inventory, mapping, hotlist editing, patroller and
            // hardware inventory checks.
            bool isAvailable = IsAvailable(FeaturesGuid.AutoVu);
            // &= on bool does not short-circuit, so the license check still runs when the entry is
            // already off; the result is the same either way.
            isAvailable &= CheckAutoVuLicenseAvailability();
            return isAvailable;
        }

        /// <summary>
        /// Checks the badge license availability
        /// </summary>
        private bool CheckBadgeLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // After login, the fBadge license flag alone decides.
                isAvailable = License.fBadge;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the badge availability
        /// </summary>
        private bool CheckBadgeAvailability()
        {
            // Badge management first requires Synergis, meaning both the Synergis entry and the
            // Synergis license.
            bool isAvailable = CheckSynergisAvailability();

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // Once logged on with a license, the fBadge flag must also be set. Before login,
                // only the Synergis part applies.
                isAvailable = isAvailable && License.fBadge;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the camera blocking availability
        /// </summary>
        private bool CheckCameraBlockingAvailability()
        {
            // Unlike most license checks, this one needs a loaded license: with License null it is
            // false even before login. HasPrivilege, in contrast, still passes before login.
            bool isAvailable = IsAvailable(FeaturesGuid.CameraBlocking) && 
                CheckOmnicastAvailability() && HasPrivilege(Privilege.BlockUnblockVideo) && License != null && License.CameraBlocking;
            return isAvailable;
        }

        /// <summary>
        /// Checks the card request availability
        /// </summary>
        private bool CheckCardRequestAvailability()
        {
            // Card requests need their entry, credential management rights and Synergis, meaning
            // its entry plus its license.
            bool isAvailable = IsAvailable(FeaturesGuid.CardRequest) &&
                HasPrivilege(Privilege.CredentialManagement) && CheckSynergisAvailability();
            return isAvailable;
        }

        /// <summary>
        /// Checks the charts availability.
        /// </summary>
        private bool CheckChartsAvailability()
        {
            bool isAvailable = true;

            // The Charts license flag is applied only after login. No FeaturesGuid entry is
            // consulted here; CheckAvailability already tested the Charts entry.
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                isAvailable = License.Charts;
            }

            // The ViewCharts privilege is applied only while the workspace is connected, so a
            // disconnected workspace keeps the license result.
            if (Workspace != null && Workspace.IsConnected)
            {
                isAvailable &= HasPrivilege(Privilege.ViewCharts);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the config tool availability.
        /// </summary>
        private bool CheckConfigToolAvailability()
        {
            bool isAvailable = IsAvailable(FeaturesGuid.WorkspaceSC);

            // The RunConfigTool privilege is enforced only when the workspace is connected and is
            // the SystemManager application. Other application types rely on the entry alone.
            if (Workspace != null && Workspace.IsConnected && Workspace.ApplicationType == ApplicationType.SystemManager)
            {
                isAvailable &= HasPrivilege(Privilege.RunConfigTool);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the custom field availability
        /// </summary>
        private bool CheckCustomFieldAvailability()
        {
            // See IsCustomFieldSupported. It passes when there is no workspace, proxy or license;
            // otherwise it needs the custom field license with a nonzero count, or an exceeded
            // limit.
            bool isAvailable = IsAvailable(FeaturesGuid.CustomField) && IsCustomFieldSupported();
            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of the Entity monitoring task
        /// </summary>
        private bool CheckEntityMonitoringAvailability()
        {
            // Entity monitoring depends only on its feature entry, with no license or privilege
            // condition.
            bool isAvailable = IsAvailable(FeaturesGuid.EntityMonitoring);
            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of the Entity Syncronizer license
        /// </summary>
        private bool CheckEntitySynchronizersLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // Any count other than zero counts as licensed, and zero is still accepted when
                // usage exceeds the maximum. Example: EntitySyncronizers 0, usage 1, max 0 gives
                // true.
                isAvailable = License.EntitySyncronizers != 0 || IsLicenseExceeded(LicenseItem.EntitySynchronizers);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of the Entity Syncronizer feature/plugin
        /// </summary>
        private bool CheckEntitySynchronizerFeatureAvailability()
        {
            // The synchronizer plugin also needs Synergis availability, which is its entry plus
            // its license.
            bool isAvailable = IsAvailable(FeaturesGuid.EntitySynchronizerFeature) && CheckSynergisAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the hardware acceleration availability
        /// </summary>
        private bool CheckHardwareAccelerationAvailability()
        {
            // This needs a loaded license, the HardwareAcceleration flag, the entry and Omnicast.
            bool isAvailable = IsAvailable(FeaturesGuid.HardwareAcceleration) && CheckOmnicastAvailability() && License != null && License.HardwareAcceleration;
            // When nobody is logged on, this forces true regardless of the line above. Example:
            // logged off with License null gives true; logged on with License null gives false.
            isAvailable = !Proxy.Login.IsLoggedOn || isAvailable;
            return isAvailable;
        }

        /// <summary>
        /// Checks the hardware inventory report availability
        /// </summary>
        private bool CheckHardwareInventoryReportAvailability()
        {
            // Entry and privilege come first. The following test can only turn true into false,
            // and any one of the four systems being available leaves the result as computed here.
            bool isAvailable = IsAvailable(FeaturesGuid.HardwareInventoryReport) && HasPrivilege(Privilege.UnitsConfigurationReport);
            //if all the system are unlicensed then the report should not show
            if (CheckSynergisAvailability() == false && CheckAutoVuAvailability() == false && CheckOmnicastAvailability() == false && this.CheckIntrusionDetectionAvailability() == false)
                isAvailable = false;
            // Each of the four system checks consults its own entry and license, so this can make
            // several license reads for one call.
            return isAvailable;
        }

        /// <summary>
        /// Checks the health event report availability.
        /// </summary>
        private bool CheckHealthEventReportAvailability()
        {
            // Both health reports need the HealthReport privilege and the health monitoring entry,
            // plus their own entry.
            bool isAvailable = IsAvailable(FeaturesGuid.HealthEventReport) &&
                HasPrivilege(Privilege.HealthReport) && CheckHealthMonitoringAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of health monitoring.
        /// </summary>
        private bool CheckHealthMonitoringAvailability()
        {
            // Health monitoring depends only on its feature entry. The report checks build on this
            // result.
            bool isAvailable = IsAvailable(FeaturesGuid.HealthMonitoring);

            return isAvailable;
        }

        /// <summary>
        /// Checks the health statistics report availability.
        /// </summary>
        private bool CheckHealthStatisticsReportAvailability()
        {
            // Same pattern as the health event report, applied to the statistics report entry.
            bool isAvailable = IsAvailable(FeaturesGuid.HealthStatisticsReport) &&
                HasPrivilege(Privilege.HealthReport) && CheckHealthMonitoringAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the hot action availability
        /// </summary>
        private bool CheckHotActionAvailability()
        {
            // Hot actions depend only on their feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.HotAction);
            return isAvailable;
        }

        /// <summary>
        /// Checks the hotlist editor availability
        /// </summary>
        private bool CheckHotListEditorAvailability()
        {
            // The hotlist editor needs AutoVu and the hotlist entry, besides its own entry and the
            // hotlist and permit editor privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.HotListEditorSC) &&
                CheckAutoVuAvailability() && CheckHotListAvailability() && HasPrivilege(Privilege.HotlistAndPermitEditor);

            return isAvailable;
        }

        /// <summary>
        /// Checks the hot list availability
        /// </summary>
        private bool CheckHotListAvailability()
        {
            // The hotlist itself depends only on its entry. The editor check builds on it.
            bool isAvailable = IsAvailable(FeaturesGuid.HotList);

            return isAvailable;
        }

        /// <summary>
        /// Checks the import tool availability
        /// </summary>
        private bool CheckImportToolAvailability()
        {
            // Strict form: false whenever there is no proxy, no login or no license, so the import
            // tool never shows before login. It then needs the CSV import flag, Synergis and the
            // ImportTool entry.
            return Proxy != null && Proxy.Login.IsLoggedOn && License != null && (License.fCSVImport && CheckSynergisAvailability() && IsAvailable(FeaturesGuid.ImportTool));
        }

        /// <summary>
        /// Checks the incident configuration availability.
        /// </summary>
        private bool CheckIncidentConfigurationAvailability()
        {
            // Each Mission Control incident task needs Mission Control incidents (entry plus
            // incident manager license), its own entry and its own privilege. The report variants
            // below follow the same pattern.
            bool isAvailable = CheckMissionControlIncidentsAvailability() &&
                IsAvailable(FeaturesGuid.IncidentConfiguration) && HasPrivilege(Privilege.IncidentConfigurationTask);

            return isAvailable;
        }

        /// <summary>
        /// Checks the incident monitoring availability.
        /// </summary>
        private bool CheckIncidentMonitoringAvailability()
        {
            bool isAvailable = CheckMissionControlIncidentsAvailability() &&
                IsAvailable(FeaturesGuid.IncidentMonitoring) && HasPrivilege(Privilege.IncidentMonitoringTask);

            return isAvailable;
        }

        /// <summary>
        /// Checks the incident report availability.
        /// </summary>
        private bool CheckIncidentReportAvailability()
        {
            // This report depends on the Incidents entry, not on Mission Control. The compact-mode
            // exclusion in CheckIncidentsAvailability does not apply here; only IsAvailable's
            // allowlist applies.
            bool isAvailable = IsAvailable(FeaturesGuid.Incidents) &&
                IsAvailable(FeaturesGuid.IncidentReport) && HasPrivilege(Privilege.IncidentsReport);

            return isAvailable;
        }

        /// <summary>
        /// Checks the incident report MC availability.
        /// </summary>
        private bool CheckIncidentReportMCAvailability()
        {
            // Same shape as the configuration and monitoring checks, with the report entry and its
            // matching privilege.
            bool isAvailable = CheckMissionControlIncidentsAvailability() && IsAvailable(FeaturesGuid.IncidentReportMC) && HasPrivilege(Privilege.IncidentReportMC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the incident base report MC availability.
        /// </summary>
        private bool CheckIncidentBaseReportMCAvailability()
        {
            bool isAvailable = CheckMissionControlIncidentsAvailability() && IsAvailable(FeaturesGuid.IncidentBaseReportMC) && HasPrivilege(Privilege.IncidentBaseReportMC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the incident profiles report MC availability.
        /// </summary>
        private bool CheckIncidentProfilesReportMCAvailability()
        {
            bool isAvailable = CheckMissionControlIncidentsAvailability() && IsAvailable(FeaturesGuid.IncidentProfilesReportMC) && HasPrivilege(Privilege.IncidentProfilesReportMC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the incidents availability.
        /// </summary>
        private bool CheckIncidentsAvailability()
        {
            // Excluded in compact mode regardless of the feature manager, the same rule as
            // Reporting.
            bool isAvailable = IsAvailable(FeaturesGuid.Incidents) && FeatureAvailabilityManager.IsSecurityCenterCompact == false;

            return isAvailable;
        }

        /// <summary>
        /// Checks the intrusion detection availability
        /// </summary>
        private bool CheckIntrusionDetectionAvailability()
        {
            // Intrusion detection needs its entry and at least one licensed intrusion unit, or an
            // exceeded unit limit.
            bool isAvailable = IsAvailable(FeaturesGuid.IntrusionDetection) && CheckIntrusionDetectionLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the display module license for IDS
        /// </summary>
        private bool CheckIntrusionDetectionLicenseAvailability()
        {
            bool isAvailable = true;
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, a positive unit count or usage over the maximum
                // keeps it available.
                isAvailable = License.iNumOfIntrusionUnits > 0 || IsLicenseExceeded(LicenseItem.IntrusionUnits);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the intrusion detection management availability
        /// </summary>
        private bool CheckIntrusionDetectionManagementAvailability()
        {
            // Management reuses the IntrusionDetection entry rather than its own. Its own entry
            // was already tested by CheckAvailability before this call.
            bool isAvailable = IsAvailable(FeaturesGuid.IntrusionDetection);

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login, this uses the IntrusionDetectionEnabled flag instead of the unit
                // count used by the detection check.
                isAvailable &= License.IntrusionDetectionEnabled;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the logical view task availability
        /// </summary>
        private bool CheckLogicalViewAvailability()
        {
            // The logical view needs its entry and the LogicalViewTask privilege. The privilege
            // passes before login.
            bool isAvailable = IsAvailable(FeaturesGuid.LogicalViewTaskSC) && HasPrivilege(Privilege.LogicalViewTask);
            return isAvailable;
        }

        /// <summary>
        /// Checks the labs lantedor update availability.
        /// </summary>
        private bool CheckLabsLantedorUpdateAvailability()
        {
            // Strict about the connection: a missing or disconnected workspace gives false, unlike
            // most checks, which are permissive without one.
            if (this.Workspace == null || this.Workspace.IsConnected == false)
                return false;

            bool isAvailable = false;

            // Looks up the Diagnostic options extension. If it is missing, the result stays false.
            IOptionsExtension labsOptions = this.Workspace.Options["Diagnostic"];
            if (labsOptions != null)
            {
                // The ShowLantedorUpdate value is unboxed with a cast, so the stored option must
                // hold a bool.
                isAvailable = (bool)labsOptions["ShowLantedorUpdate"];
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the mission control incidents availability.
        /// </summary>
        private bool CheckMissionControlIncidentsAvailability()
        {
            // Mission Control incidents need the entry and the incident manager license, which is
            // checked only after login.
            bool isAvailable = IsAvailable(FeaturesGuid.MissionControlIncidents) && CheckMissionControlIncidentsLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the mission control license availability.
        /// </summary>
        private bool CheckMissionControlIncidentsLicenseAvailability()
        {
            bool isAvailable = true;

            // This goes through Workspace.Proxy rather than Proxy. Initialize sets Proxy to that
            // same object, so both read the same login state.
            if (Workspace.Proxy.Login.IsLoggedOn && License != null)
            {
                // Any nonzero incident manager count enables it, and a zero count is still
                // accepted when usage exceeds the maximum.
                isAvailable = License.NumberOfIncidentManagers != 0 || IsLicenseExceeded(LicenseItem.NumberOfIncidentManagers);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the Macro availability
        /// </summary>
        /// <returns></returns>
        private bool CheckMacroAvailability()
        {
            // Macros need their entry and, after login, the fMacro license flag.
            bool isAvailable = IsAvailable(FeaturesGuid.Macro) && CheckMacroLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the Macro license availability
        /// </summary>
        /// <returns></returns>
        private bool CheckMacroLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, fMacro alone decides.
                isAvailable = License.fMacro;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the ArcGIS map license availability.
        /// </summary>
        private bool CheckMapArcGISLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login, the PlanManagerArcGIS flag decides whether the ArcGIS entitlement
                // is reported.
                isAvailable = License.PlanManagerArcGIS;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the map entity import is available
        /// </summary>
        private bool CheckMapEntitiesImportAvailability()
        {
            // Defaults to false. Before login, or when the map flag category cannot be retrieved,
            // entity import is off.
            bool isAvailable = false;
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // RetrieveFeatureFlagCategory returns null unless there is a workspace and a
                // logged-on user. The outer condition already ensures the login.
                PlatformUIFeatureFlags.MapFlags mapFeatureFlagCategory = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.MapFlags>();
                if(mapFeatureFlagCategory != null)
                {
                    // Tests the MapDesignerTaskSC entry together with the MapEntitiesImport flag.
                    isAvailable = IsAvailable(FeaturesGuid.MapDesignerTaskSC) && mapFeatureFlagCategory.MapEntitiesImport;
                }
            }
            return isAvailable;
        }

        /// <summary>
        /// Checks the map license availability.
        /// </summary>
        private bool CheckMapAdvancedLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // The advanced map license is read from PlanManagerGIS, the highest of the three
                // tiers used here.
                isAvailable = License.PlanManagerGIS;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the map license availability.
        /// </summary>
        private bool CheckMapBasicLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // The tiers nest: basic passes for basic, advanced map or GIS; standard for
                // advanced map or GIS; advanced for GIS only. Example: a license with only
                // PlanManagerAdvancedMap passes basic and standard but not advanced.
                isAvailable = License.PlanManagerBasic || License.PlanManagerAdvancedMap || License.PlanManagerGIS;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the map designer availability.
        /// </summary>
        private bool CheckMapDesignerAvailability()
        {
            bool isAvailable = true;

            // Starting from true and using &= makes this equal to the right-hand side. Designer
            // and monitoring both require the basic map tier.
            isAvailable &= IsAvailable(FeaturesGuid.MapDesignerTaskSC) &&
                HasPrivilege(Privilege.MapDesignerTask) && CheckMapBasicLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the map monitoring availability.
        /// </summary>
        private bool CheckMapMonitoringAvailability()
        {
            bool isAvailable = true;

            // Same as the designer check, using the monitoring entry and the monitoring privilege.
            isAvailable &= IsAvailable(FeaturesGuid.MapMonitoringTaskSC) &&
                HasPrivilege(Privilege.MapMonitoringTask) && CheckMapBasicLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the map standard license availability.
        /// </summary>
        private bool CheckMapStandardLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // The standard tier needs advanced map or GIS. Example: PlanManagerBasic alone
                // gives false here.
                isAvailable = License.PlanManagerAdvancedMap || License.PlanManagerGIS;
            }
            return isAvailable;
        }

        /// <summary>
        /// Checks the mlpi capability.
        /// </summary>
        private bool CheckMlpiAvailability()
        {
            // MLPI needs its entry plus parking facilities support. That means AutoVu enabled with
            // MLPI patrollers, or an exceeded MLPI patroller limit.
            bool isAvailable = IsAvailable(FeaturesGuid.MlpiCapability) && IsParkingFacilitiesSupported();
            return isAvailable;
        }

        /// <summary>
        /// Checks the Mobile server availability
        /// </summary>
        private bool CheckMobileAvailability()
        {
            // The mobile server needs its entry and, after login, the MobileServerFeaturesEnabled
            // flag.
            bool isAvailable = IsAvailable(FeaturesGuid.MobileSC) && CheckMobileLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the Mobile server license availability
        /// </summary>
        private bool CheckMobileLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, MobileServerFeaturesEnabled alone decides.
                isAvailable = License.MobileServerFeaturesEnabled;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the monitoring availability.
        /// </summary>
        private bool CheckMonitoringAvailability()
        {
            // Monitoring needs its entry and the Surveillance privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.Monitoring) && HasPrivilege(Privilege.Surveillance);
            return isAvailable;
        }

        /// <summary>
        /// Checks the network availability.
        /// </summary>
        private bool CheckNetworkAvailability()
        {
            // Requires a second feature entry, given as a literal GUID string. Both strings go
            // through IsAvailable, including the compact allowlist.
            bool isAvailable = IsAvailable(FeaturesGuid.FeatureNetworkSC) && IsAvailable("923DE1DD-E5EF-4396-9F03-9B7E7ED55352");

            return isAvailable;
        }

        /// <summary>
        /// Checks the Omnicast features license of the current system (OMNI-9924)
        /// </summary>
        private bool CheckOmnicastLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login, the OmnicastFeaturesEnabled flag decides. CheckOmnicastAvailability
                // combines it with the Omnicast entry.
                isAvailable = License.OmnicastFeaturesEnabled;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the output behavior availability.
        /// </summary>
        private bool CheckOutputBehaviorAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // A positive output count or usage over the maximum makes output behaviours
                // available after login.
                isAvailable = License.iNumOfOutputs > 0 || IsLicenseExceeded(LicenseItem.Output);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks Omnicast availability.
        /// </summary>
        private bool CheckOmnicastAvailability()
        {
            // Omnicast availability is the common video gate used by many checks. The entry is
            // tested first, and &= still evaluates the license check.
            bool isAvailable = IsAvailable(FeaturesGuid.Omnicast);
            isAvailable &= CheckOmnicastLicenseAvailability();
            return isAvailable;
        }

        /// <summary>
        /// Checks the overtime parking lot availability.
        /// </summary>
        private bool CheckOvertimeParkingLotAvailability()
        {
            // Needs AutoVu mapping support and either city or university parking enforcement. The
            // helpers used here all pass when no license is loaded.
            bool isAvailable = IsAvailable(FeaturesGuid.OvertimeParkingLotSC) && IsAutoVuMappingSupported() && (IsPatrollerCitySupported() || IsPatrollerUniversitySupported());
            return isAvailable;
        }

        /// <summary>
        /// Checks the overtime availability.
        /// </summary>
        private bool CheckOvertimeAvailability()
        {
            // Overtime needs its entry and either city or university parking enforcement support.
            bool isAvailable = IsAvailable(FeaturesGuid.OvertimeFeature) && (IsPatrollerCitySupported() || IsPatrollerUniversitySupported());
            return isAvailable;
        }

        /// <summary>
        /// Checks the partition availability.
        /// </summary>
        private bool CheckPartitionAvailability()
        {
            // Partitions depend only on their feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.PartitionSC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the parking management availability.
        /// </summary>
        private bool CheckParkingManagementAvailability()
        {
            // Parking management needs AutoVu enabled with parking zones, or an exceeded zone
            // limit.
            bool isAvailable = IsAvailable(FeaturesGuid.ParkingManagementFeature) && IsParkingManagementSupported();

            return isAvailable;
        }

        /// <summary>
        /// Checks AutoVu patroller availability.
        /// </summary>
        private bool CheckPatrollerAvailability()
        {
            // CheckAvailability sends FeatureCanReadAutoVuData here. IsPatrollerSupported then
            // tests that same entry again, along with the patroller counts.
            bool isAvailable = CheckAutoVuAvailability() && IsPatrollerSupported();

            return isAvailable;
        }

        /// <summary>
        /// Checks the Permit restriction fleets features availability.
        /// </summary>
        private bool CheckPermitRestrictionAvailability()
        {
            // Permit restrictions for fleets need university parking enforcement support only.
            bool isAvailable = IsAvailable(FeaturesGuid.PermitRestrictionFleetFeature) && IsPatrollerUniversitySupported();
            return isAvailable;
        }

        /// <summary>
        /// Checks the duplicate reads report availability.
        /// </summary>
        private bool CheckDuplicateReadsReportAvailability()
        {
            // The report's entry is tested before the flag, so the flag manager is queried only
            // when the entry passes.
            bool isAvailable = IsAvailable(FeaturesGuid.DuplicateReadsReport);

            if (!isAvailable)
            {
                return false;
            }

            // The flag is looked up by its fully qualified key. GetFeatureFlag returns null when
            // the flag cannot be read.
            FeatureFlagData flagData = GetFeatureFlag("Lantedor.LicensePlateManagement.Common.FeatureFlags.DuplicateReads");

            // A missing flag or a null Value gives false, so the report stays hidden until the
            // flag is explicitly on.
            return flagData?.Value ?? false;
        }

        /// <summary>
        /// Checks the permit availability.
        /// </summary>
        private bool CheckPermitAvailability()
        {
            // Permits need city enforcement, university enforcement or parking management; any one
            // of the three is enough.
            bool isAvailable = IsAvailable(FeaturesGuid.PermitFeature) &&
                (IsPatrollerCitySupported() || IsPatrollerUniversitySupported() || IsParkingManagementSupported());
            return isAvailable;
        }

        /// <summary>
        /// Checks the plugin availability.
        /// </summary>
        private bool CheckPluginAvailability()
        {
            // The plugin editor tool depends only on its feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.PluginEditorToolSC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the available readers in the license
        /// </summary>
        private bool CheckReadersLicenseAvailability()
        {
            bool isAvailable = true;
            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // The reader count gate applies only after login with a license. A positive count
                // or an exceeded reader limit passes.
                isAvailable = License.iNumOfReaders > 0 || IsLicenseExceeded(LicenseItem.Reader);
            }

            // The Synergis gate applies in every case, including before login, and &= evaluates it
            // even when the reader gate already failed.
            isAvailable &= CheckSynergisAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of Remote Security Desk connections.
        /// </summary>
        private bool CheckRemoteSecurityDeskAvailability()
        {
            // Remote Security Desk connections need their entry and, after login, the
            // RemoteSecurityDesk license flag.
            bool isAvailable = IsAvailable(FeaturesGuid.FeatureRemoteSecurityDeskSC) && CheckRemoteSecurityDeskLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the Remote Security Desk license availability
        /// </summary>
        private bool CheckRemoteSecurityDeskLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, the RemoteSecurityDesk flag alone decides.
                isAvailable = License.RemoteSecurityDesk;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the remoting availability.
        /// </summary>
        private bool CheckRemotingAvailability()
        {
            // Remoting needs the remote desk check, so it is hidden whenever that is, plus its own
            // entry and the task privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.RemotingServerSC) && CheckRemoteSecurityDeskAvailability() &&
                HasPrivilege(Privilege.RemoteSecurityDeskTask);

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of Saved Tasks.
        /// </summary>
        private bool CheckSavedTasksAvailability()
        {
            // Saved tasks depend only on their feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.SavedTasks);

            return isAvailable;
        }

        /// <summary>
        /// Checks the security desk availability
        /// </summary>
        private bool CheckSecurityDeskAvailability()
        {
            // This result comes from the ReportSC entry alone.
            bool isAvailable = IsAvailable(FeaturesGuid.ReportSC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the Synergis features license of the current system (OMNI-9923)
        /// </summary>
        private bool CheckSynergisLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, SynergisFeaturesEnabled alone decides.
                isAvailable = License.SynergisFeaturesEnabled;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks Synergis availability.
        /// </summary>
        private bool CheckSynergisAvailability()
        {
            // The Synergis gate, entry plus license, is reused by badge, card request, import,
            // readers, DESFire, visitors and other access control checks.
            bool isAvailable = IsAvailable(FeaturesGuid.Synergis);
            isAvailable &= CheckSynergisLicenseAvailability();
            return isAvailable;
        }

        /// <summary>
        /// Checks the system configuration availability.
        /// </summary>
        private bool CheckSystemConfigAvailability()
        {
            // System configuration needs its entry and the SystemTask privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.SystemConfigSC) && HasPrivilege(Privilege.SystemTask);

            return isAvailable;
        }

        /// <summary>
        /// Checks the system state availability.
        /// </summary>
        private bool CheckSystemStatusAvailability()
        {
            // System status needs its entry and the SystemStatusTask privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.SystemStatusSC) && HasPrivilege(Privilege.SystemStatusTask);

            return isAvailable;
        }

        /// <summary>
        /// Checks the Target POS availability
        /// </summary>
        private bool CheckTargetPosReportAvailability()
        {
            // Needs the cash register license (a nonzero count or an exceeded limit) and the
            // point-of-sale report privilege.
            bool isAvailable = IsAvailable(FeaturesGuid.TargetPosReport) && IsCashRegisterSupported() && HasPrivilege(Privilege.PointOfSaleReport);
            return isAvailable;
        }

        /// <summary>
        /// Checks the threat level availability.
        /// </summary>
        private bool CheckThreatLevelAvailability()
        {
            // Threat levels need their entry and, after login, the ThreatLevel license flag.
            bool isAvailable = IsAvailable(FeaturesGuid.ThreatLevel) && CheckThreatLevelLicenseAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the threat level license availability
        /// </summary>
        /// <returns></returns>
        private bool CheckThreatLevelLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, the ThreatLevel flag alone decides.
                isAvailable = License.ThreatLevel;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the time zone availability.
        /// </summary>
        private bool CheckTimeZoneAvailability()
        {
            // Time zones depend only on their feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.TimeZoneTaskSC);
            return isAvailable;
        }

        /// <summary>
        /// Checks the unit enrollment availability.
        /// </summary>
        private bool CheckUnitEnrollmentAvailability()
        {
            // Entry and privilege first. The SystemManager case below can then replace a true
            // result.
            bool isAvailable = IsAvailable(FeaturesGuid.UnitEnrollmentSC) && HasPrivilege(Privilege.UnitDiscoveryTool);

            // Reads the application type from the proxy. The config tool check reads it from the
            // workspace instead.
            if (isAvailable && Proxy.ApplicationType == ApplicationType.SystemManager)
            {
                // In SystemManager, enrollment stays true only if IsEnabledInSecurityDesk is set
                // or compact mode is active. Example: entry and privilege pass, setting off, not
                // compact gives false.
                isAvailable = UnitEnrollmentConfiguration.Default.IsEnabledInSecurityDesk || FeatureAvailabilityManager.IsSecurityCenterCompact;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the video analytics availability.
        /// </summary>
        private bool CheckVideoAnalyticsAvailability()
        {
            // Video analytics need their entry and Omnicast, both the entry and the license.
            bool isAvailable = IsAvailable(FeaturesGuid.VideoAnalytics) && CheckOmnicastAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the video convert exported files availability.
        /// </summary>
        private bool CheckVideoConvertExportedFilesAvailability()
        {
            // Converting exported files needs its entry and the ConvertExportedFiles privilege; no
            // license is consulted.
            bool isAvailable = IsAvailable(FeaturesGuid.VideoConvertExportedFiles) && HasPrivilege(Privilege.ConvertExportedFiles);
            return isAvailable;
        }

        /// <summary>
        /// Checks the visitor management availability
        /// </summary>
        private bool CheckVisitorManagementAvailability()
        {
            // Stacks Synergis, the visitors check and two privileges. CheckVisitorsAvailability is
            // false before login, so this is false then too.
            bool isAvailable = IsAvailable(FeaturesGuid.VisitorManagementSC) && CheckSynergisAvailability() &&
                CheckVisitorsAvailability() && HasPrivilege(Privilege.AllowVisitorManagement) && HasPrivilege(Privilege.ViewVisitors);

            return isAvailable;
        }

        /// <summary>
        /// Checks the visitors license availability
        /// </summary>
        /// <returns></returns>
        private bool CheckVisitorsLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // After login with a license, fVisitors alone decides the visitors license.
                isAvailable = License.fVisitors;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the visitors availability
        /// </summary>
        /// <returns></returns>
        private bool CheckVisitorsAvailability()
        {
            // Defaults to false, unlike the license check above. Visitors are offered only once a
            // user is logged on and a license is loaded.
            bool isAvailable = false;

            if (Proxy.Login.IsLoggedOn && License != null)
            {
                // Needs the Visitors entry, Synergis and the fVisitors flag together.
                isAvailable = (IsAvailable(FeaturesGuid.Visitors) && CheckSynergisAvailability() && License.fVisitors);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the visual tracking availability.
        /// </summary>
        private bool CheckVisualTrackingAvailability()
        {
            // Visual tracking needs its entry and Omnicast.
            bool isAvailable = IsAvailable(FeaturesGuid.VVTSC) && CheckOmnicastAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the zone manager availability.
        /// </summary>
        private bool CheckZoneManagerAvailability()
        {
            // The zone manager depends only on its feature entry.
            bool isAvailable = IsAvailable(FeaturesGuid.ZoneManager);

            return isAvailable;
        }

        /// <summary>
        /// Checks the Block Video privilege.
        /// </summary>
        private bool CheckBlockVideoAvailability()
        {
            // Blocking video access needs its entry and Omnicast. Protecting video access below
            // follows the same rule.
            bool isAvailable = IsAvailable(FeaturesGuid.BlockVideoAccess) && CheckOmnicastAvailability();
            return isAvailable;
        }

        /// <summary>
        /// Checks the Protect Video privilege.
        /// </summary>
        private bool CheckProtectVideoAvailability()
        {
            // Same rule as blocking: the ProtectVideoAccess entry plus Omnicast.
            bool isAvailable = IsAvailable(FeaturesGuid.ProtectVideoAccess) && CheckOmnicastAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Checks the audio analytics availability.
        /// </summary>
        private bool CheckAudioAnalyticsAvailability()
        {
            // Audio analytics need their entry and Omnicast, not the Audio entry.
            bool isAvailable = IsAvailable(FeaturesGuid.AudioAnalyticsFeature) &&
                CheckOmnicastAvailability();

            return isAvailable;
        }

        /// <summary>
        /// Temporary card access depends only on its feature entry.
        /// </summary>
        private bool CheckTemporaryCardholderAccessAvailability()
        {
            bool isAvailable = IsAvailable(FeaturesGuid.TemporaryCardAccess);
            return isAvailable;
        }

        /// <summary>
        /// Strict form like the import tool: false before login or without a license. It then needs
        /// the tool entry, Synergis and the DESFire configuration flag.
        /// </summary>
        private bool CheckDESFireXMLToolAvailability()
        {
            return Proxy.Login.IsLoggedOn && License != null && (IsAvailable(FeaturesGuid.DESFireXMLToolSC) && CheckSynergisAvailability() && License.DesfireConfiguration);
        }

        /// <summary>
        /// License-only check with the usual default of true before login or without a license.
        /// </summary>
        private bool CheckDESFireXMLLicenseAvailability()
        {
            bool isAvailable = true;
            if (Proxy.Login.IsLoggedOn && License != null)
            {
                isAvailable = License.DesfireConfiguration;
            }
            return isAvailable;
        }

        /// <summary>
        /// Checks dashboard availability.
        /// </summary>
        private bool CheckDashboardAvailability()
        {
            // The Dashboards license flag is applied only after login.
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                isAvailable = License.Dashboards;
            }

            // The ViewDashboards privilege is applied only while the workspace is connected, the
            // same as charts.
            if (Workspace != null && Workspace.IsConnected)
            {
                isAvailable &= HasPrivilege(Privilege.ViewDashboards);
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks the availability of the unit assistant.
        /// </summary>
        private bool CheckUnitAssistantAvailability()
        {
            // Uses the Omnicast entry without the Omnicast license, plus the unit assistant's own
            // entry.
            return IsAvailable(FeaturesGuid.Omnicast) && IsAvailable(FeaturesGuid.UnitAssistant);
        }

        /// <summary>
        /// Renewing certificates needs the certificate settings privilege and the right to update
        /// video unit certificates. Access control unit certificate rights can substitute for the
        /// latter.
        /// </summary>
        private bool CheckRenewExpiringCertificatesAvailability()
        {
            // The comparison is true only for a real false Value. Null data or a null Value lets
            // the check continue.
            FeatureFlagData flagData = GetFeatureFlag("Lantedor.VideoSurveillance.Common.IntegrationFeatureFlags.CertificateManagement");
            // if explicitly disabled, return false
            if (flagData?.Value == false)
            {
                return false;
            }

            // Before login, HasPrivilege passes, so both privileges are true there.
            bool canManageCerts = HasPrivilege(Privilege.CertificateManagementSettings);

            bool canUpdateVideoUnitCert = HasPrivilege(Privilege.UpdateVideoUnitCertificate);

            // The same variable is reused for a second flag that governs the access control
            // alternative.
            flagData = GetFeatureFlag("Lantedor.AccessControl.Common.AccessControlFeatureFlags.UnitAssistant.CertificateManagement");

            // Here a missing flag defaults to true, so access control rights count unless the flag
            // is present and false. Example: video right false, access control right true, flag
            // missing gives true.
            if (flagData?.Value ?? true)
            {
                canUpdateVideoUnitCert = canUpdateVideoUnitCert || HasPrivilege(Privilege.UpdateAccessControlUnitCertificate);
            }

            // Both parts are required. Example: with canManageCerts false, the result is false
            // whatever the unit rights are.
            return canManageCerts && canUpdateVideoUnitCert;
        }

        /// <summary>
        /// Checks the Use Enhanced Card holder Management plugin availability.
        /// </summary>
        private bool CheckUseEnhancedCardholderManagementPluginAvailability()
        {
            // Defaults to false. The plugin is off before login or without a license.
            bool isAvailable = false;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // Each ?. step yields null when the license object or the entry is missing.
                var entries = License.ActualLicenseObject?.GetEntry<CustomLicenseEntry>(LicenseItem.UseEnhancedCardholderManagementPlugin)?.IsEnabled;

                // The null-coalescing step turns any missing link in the chain into false.
                isAvailable = entries ?? false;
            }

            return isAvailable;
        }

        /// <summary>
        /// Checks if "Remove never expire from cardholders and credentials" is enabled.
        /// </summary>
        private bool CheckRemoveNeverExpireFromCardholdersAndCredentialsAvailability()
        {
            // Defaults to false: before login, or when the setting is absent or unreadable,
            // never-expire is kept.
            bool isAvailable = false;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // Fetches the system configuration entity by its fixed GUID instead of using the
                // cached SystemConfiguration property.
                IBOSystemConfiguration sysconfig = Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Lantedor.Synergis.Common.Guids.SystemConfiguration);
                // A null element means no advanced settings are stored, and the result stays
                // false.
                string systemConfigElement = sysconfig.GetSystemConfigElement(SystemConfigurationType.AdvancedSettings);

                if (systemConfigElement != null)
                {
                    // Deserializes the stored advanced settings and takes the first whose name
                    // matches exactly.
                    List<AdvancedSetting> advancedSettings = AdvancedSettings.Deserialize(systemConfigElement).Settings;
                    // Uses a case-sensitive, invariant comparison. Settings with a null Name
                    // compare as false and are skipped.
                    AdvancedSetting removeNeverExpireSetting = advancedSettings.FirstOrDefault(
                        x => x.Name?.Equals(AdvancedSetting.RemoveNeverExpireFromCardholdersAndCredentials, StringComparison.InvariantCulture) ?? false);

                    // Boolean.TryParse accepts "true" or "false" in any case. A missing setting, a
                    // null value or any other text leaves the result false.
                    if (Boolean.TryParse(removeNeverExpireSetting?.Value, out var result))
                    {
                        isAvailable = result;
                    }
                }
            }

            return isAvailable;
        }
        /// <summary>
        /// Check if the health monitoring dashboard task is available.
        /// </summary>
        private bool CheckHealthMonitoringDashboardAvailability()
        {
            // Needs the dashboard check (license and privilege) and the
            // EnableHealthMonitoringDashboard setting.
            return CheckDashboardAvailability() && SecuritySuite.Settings.HealthMonitoringModules.EnableHealthMonitoringDashboard;
        }

        /// <summary>
        /// Check if the CallCount License is available.
        /// </summary>
        /// <param name="item">LicenseItem <see cref="LicenseItem"/>.</param>
        private bool CheckCommunicationsLicenseAvailability(LicenseItem item)
        {
            // Before login, or without an underlying license object, this returns false.
            // CheckAvailability sends three communications license items here.
            if (Proxy != null && Proxy.Login.IsLoggedOn && License?.ActualLicenseObject != null)
            {
                // The flag controls whether the item is enforced at all. A missing flag counts as
                // off.
                FeatureFlagData flagData = GetFeatureFlag("Lantedor.Communications.FeatureFlags.Flags.Development.SharedFlags.IsCommunicationsLicenseEnabled");

                if (flagData?.Value ?? false)
                {
                    // The entry is read from the underlying license object for the item passed in
                    // by CheckAvailability.
                    CustomLicenseEntry entry = License.ActualLicenseObject.GetEntry<CustomLicenseEntry>(item);
                    // Needs the entry to exist, be enabled and hold a non-empty Value collection.
                    // Example: flag on, entry enabled but Value empty gives false.
                    return entry != null && entry.IsEnabled && entry.Value.Count != 0;
                }

                // With the flag off or missing, the item is not enforced and the feature is
                // available.
                return true;
            }
            
            // Reached before login or without a license object, unlike most license checks, which
            // default to true.
            return false;
        }

        /// <summary>
        /// Check if the FeaturesGuid.FeatureSupportsCommunicationsCallReportTask is available.
        /// </summary>
        private bool CheckCommunicationsCallReportTaskAvailability()
        {
            // Only the privilege is checked. Before login, HasPrivilege passes, so this is true
            // then.
            return HasPrivilege(Privilege.BlockUnblockCallReportTask);
        }

        /// <summary>
        /// Checks if the system supports correlation default text search
        /// </summary>
        private bool CheckCorrelationDefaultTextSearchAvailability()
        {
            // Every correlation check has this shape: the flag category needs a logged-on user,
            // the FeatureEnableCorrelation entry must pass and one category flag must be set. As a
            // result, all of them are false before login.
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationDefaultTextSearch;
        }

        /// <summary>
        /// Checks if the system supports correlation map search
        /// </summary>
        private bool CheckCorrelationMapSearchAvailability()
        {
            // Same shape, reading the CorrelationMapSearch flag.
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationMapSearch;
        }

        /// <summary>
        /// Checks if the system supports correlation map timeline
        /// </summary>
        private bool CheckCorrelationMapTimelineAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationMapTimeline;
        }

        /// <summary>
        /// Checks if the system supports correlation video timeline augmentation
        /// </summary>
        private bool CheckCorrelationVideoTimelineAugmentationAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationVideoTimelineAugmentation;
        }

        /// <summary>
        /// Checks if the system supports correlation qr code
        /// </summary>
        private bool CheckCorrelationQrCodeAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationQrCode;
        }

        /// <summary>
        /// Checks if the system supports correlation report
        /// </summary>
        private bool CheckCorrelationReportAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            // Same shape, reading the CorrelationReport flag.
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CorrelationReport;
        }

        /// <summary>
        /// Checks if the system supports coincidence report
        /// </summary>
        private bool CheckCoincidenceReportAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            // Uses the correlation category and entry for the coincidence report, with its own
            // flag.
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.CoincidenceReport;
        }

        /// <summary>
        /// Checks if the system supports correlation automation rules configuration
        /// </summary>
        private bool CheckAutomationRulesConfiguration()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            // Automation rules configuration follows the correlation shape with the
            // AutomationRulesConfiguration flag.
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableCorrelation) && correlationFlags.AutomationRulesConfiguration;

        }

        /// <summary>
        /// Checks if the system supports aggregation widget
        /// </summary>
        private bool CheckAggregationWidgetAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            // Uses the advanced correlation entry instead of the basic one, together with the
            // aggregation widget flag.
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureEnableAdvancedCorrelation) && correlationFlags.CorrelationAggregationWidget;
        }

        /// <summary>
        /// Checks if the system supports ingestion add data
        /// </summary>
        private bool CheckIngestionAddDataAvailability()
        {
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            // Uses the FeatureIngestion entry with the IngestionAddData flag.
            return correlationFlags != null && IsAvailable(FeaturesGuid.FeatureIngestion) && correlationFlags.IngestionAddData;
        }

        /// <summary>
        /// Checks if the guid that triggered this is for custom actions
        /// </summary>
        private bool CheckIngestionCustomAction(Guid customActionFeatureGuid)
        {
            // Picks the category flag by which of the three custom action GUIDs was passed. Each
            // case also needs the FeatureIngestion entry.
            PlatformUIFeatureFlags.CorrelationFlags correlationFlags = this.RetrieveFeatureFlagCategory<PlatformUIFeatureFlags.CorrelationFlags>();
            if (correlationFlags != null)
            {
                // Parses the constant again instead of reading s_featureGuids. Guid equality
                // compares values, so either form matches.
                if (customActionFeatureGuid == new Guid(FeaturesGuid.FeatureIngestionCustomAction))
                {
                    // checks if the guid is related the 'Ingest File'
                    return IsAvailable(FeaturesGuid.FeatureIngestion) && correlationFlags.IngestFileCustomAction;
                }
                else if (customActionFeatureGuid == new Guid(FeaturesGuid.FeatureIngestionEventCustomAction))
                {
                    // checks if the guid is related the 'Ingest Event'
                    return IsAvailable(FeaturesGuid.FeatureIngestion) && correlationFlags.IngestEventCustomAction;
                }
                else if (customActionFeatureGuid == new Guid(FeaturesGuid.FeatureIngestionRestCustomAction))
                {
                    // checks if the guid is related the 'Post Rest Calls'
                    return IsAvailable(FeaturesGuid.FeatureIngestion) && correlationFlags.IngestRestCustomAction;
                }
            }

            // Reached when the category is unavailable or the GUID is none of the three custom
            // actions.
            return false;
        }

        /// <summary>
        /// Checks if the system supports ingestion license
        /// </summary>
        private bool CheckIngestionLicenseAvailability()
        {
            // Strict license form: false before login or without a license. CheckAvailability
            // sends both ingestion GUIDs here.
            return Proxy != null && Proxy.Login.IsLoggedOn && License != null && License.Ingestion;
        }

        /// <summary>
        /// Checks if the system supports correlation license
        /// </summary>
        private bool CheckCorrelationLicenseAvailabilty()
        {
            // Both FeatureEnableCorrelation and FeatureDefaultTextSearch are routed here, so both
            // follow the BasicAutomation flag.
            return Proxy != null && Proxy.Login.IsLoggedOn && License != null && License.BasicAutomation;
        }

        /// <summary>
        /// Checks if the system supports advanced correlation license
        /// </summary>
        private bool CheckAdvancedCorrelationAvailabitilty()
        {
            // The advanced automation flag decides the advanced correlation GUID after login.
            return Proxy != null && Proxy.Login.IsLoggedOn && License != null && License.AdvancedAutomation;
        }

        /// <summary>
        /// Checks the current user's right during a session and passes otherwise.
        /// </summary>
        private bool HasPrivilege(Privilege guid)
        {
            // Passes when there is no workspace, no proxy or no logged-on user. Only during a
            // session are Workspace.Privileges consulted.
            return Workspace == null || Proxy == null || !Proxy.Login.IsLoggedOn || Workspace.Privileges.HasPrivilege(guid);
        }

        /// <summary>
        /// Returns the flag category of type T, or null outside a logged-on session. Every caller
        /// treats null as unavailable.
        /// </summary>
        private T RetrieveFeatureFlagCategory<T>() where T : FeatureFlagCategory, new()
        {
            if (Workspace != null && Proxy != null && Proxy.Login.IsLoggedOn)
            {
                // The category comes from the proxy's feature flag manager.
                return Proxy.FeatureFlagManager.GetCategory<T>();
            }

            return null;
        }

        /// <summary>
        /// Determines whether AutoVu mapping is supported.
        /// </summary>
        private bool IsAutoVuMappingSupported()
        {
            // Passes when anything needed to judge is missing. Otherwise it needs AutoVu enabled
            // with a nonzero mapping count, or mapping usage over its maximum, which passes even
            // with AutoVu disabled.
            return Workspace == null || Proxy == null || License == null || (bool)
                ((License.AutoVuFeaturesEnabled && License.iAutoVuMapping != 0) ||
                IsLicenseExceeded(LicenseItem.AutoVuMapping));
        }

        /// <summary>
        /// Determines whether cash register is supported.
        /// </summary>
        private bool IsCashRegisterSupported()
        {
            // Passes without a workspace, proxy or license. Otherwise it needs a nonzero cash
            // register count or an exceeded limit. Example: 0 registers, usage 1, max 0 gives
            // true.
            return Workspace == null || Proxy == null || License == null || (bool)
                (License.iNumOfCashRegisters != 0 ||
                IsLicenseExceeded(LicenseItem.CashRegisters));
        }

        /// <summary>
        /// Determines whether custom field is supported and the limit is not exceeded.
        /// </summary>
        private bool IsCustomFieldSupported()
        {
            // Custom fields need the SupportsCustomFields flag with a nonzero count, or an
            // exceeded custom field limit.
            return Workspace == null || Proxy == null || License == null || (bool)
                ((License.SupportsCustomFields && License.iCustomField != 0) ||
                IsLicenseExceeded(LicenseItem.CustomField));
        }

        /// <summary>
        /// Determines whether parking facilities are supported.
        /// </summary>
        private bool IsParkingFacilitiesSupported()
        {
            // Tests Workspace.Proxy, the same object Initialize stores in Proxy. It needs AutoVu
            // with MLPI patrollers, or an exceeded MLPI limit.
            return Workspace == null || Workspace.Proxy == null || License == null || (bool)
                ((License.AutoVuFeaturesEnabled && License.iNumAutoVuMlpiPatrollers != 0) ||
                IsLicenseExceeded(LicenseItem.AutoVuMlpiPatrollerCount));
        }

        /// <summary>
        /// Determines whether patroller city is supported and the limit is not exceeded.
        /// </summary>
        private bool IsPatrollerCitySupported()
        {
            // City enforcement needs AutoVu enabled with a nonzero city count, or an exceeded city
            // limit.
            return Workspace == null || Proxy == null || License == null || (bool)
                ((License.AutoVuFeaturesEnabled && License.iNumAutoVuCityParkingEnforcement != 0) ||
                IsLicenseExceeded(LicenseItem.AutoVuCityParkingEnforcementCount));
        }

        /// <summary>
        /// Determines whether patroller university is supported and the limit is not exceeded.
        /// </summary>
        private bool IsPatrollerUniversitySupported()
        {
            // University enforcement follows the city rule with the university count and limit.
            return Workspace == null || Proxy == null || License == null || (bool)
                ((License.AutoVuFeaturesEnabled && License.iNumAutoVuUniversityParkingEnforcement != 0) ||
                IsLicenseExceeded(LicenseItem.AutoVuUniversityParkingEnforcementCount));
        }

        /// <summary>
        /// Determines whether patroller type is supported and the patroller limit is not exceeded.
        /// </summary>
        private bool IsPatrollerSupported()
        {
            // Without a workspace or proxy, the patroller check passes.
            if (Workspace == null || Proxy == null)
                return true;

            // Without a license, it also passes, matching the other AutoVu helpers.
            if (License == null)
                return true;

            // Needs the FeatureCanReadAutoVuData entry and at least one of seven patroller kinds,
            // each passing on a nonzero count or an exceeded limit. AutoVuFeaturesEnabled is not
            // checked. Example: only two motoscans licensed gives true.
            return IsAvailable(FeaturesGuid.FeatureCanReadAutoVuData) &&
                   (
                        License.iNumAutoVuLawEnforcement != 0 || IsLicenseExceeded(LicenseItem.AutoVuLawEnforcementCount) ||
                        License.iNumAutoVuCityParkingEnforcement != 0 ||IsLicenseExceeded(LicenseItem.AutoVuCityParkingEnforcementCount) ||
                        License.iNumAutoVuUniversityParkingEnforcement != 0 || IsLicenseExceeded(LicenseItem.AutoVuUniversityParkingEnforcementCount) ||
                        License.iNumAutoVuPatrollersWithMapInfo != 0 || IsLicenseExceeded(LicenseItem.AutoVuPatrollersWithMapInfoCount) ||
                        License.iNumAutoVuMlpiPatrollers != 0 ||IsLicenseExceeded(LicenseItem.AutoVuMlpiPatrollerCount) ||
                        License.iNumAutoVuMotoscans != 0 || IsLicenseExceeded(LicenseItem.AutoVuMotoscanCount) ||
                        License.iNumAutoVuLightParkingEnforcements != 0 || IsLicenseExceeded(LicenseItem.AutoVuParkingEnforcementLightCount)
                   );
        }

        /// <summary>
        /// Determines whether parking management is supported.
        /// </summary>
        private bool IsParkingManagementSupported()
        {
            // Parking management needs AutoVu enabled with parking zones, or an exceeded zone
            // limit.
            return Workspace == null || Proxy == null || License == null || (bool)
                ((License.AutoVuFeaturesEnabled && License.iNumAutoVuParkingZones != 0) ||
                IsLicenseExceeded(LicenseItem.AutovuParkingZoneCount));
        }

        /// <summary>
        /// The reverse tunnel client needs its entry and, after login, a client count or an
        /// exceeded client limit.
        /// </summary>
        private bool CheckReverseTunnelAvailability()
        {
            bool isAvailable = IsAvailable(FeaturesGuid.ReverseTunnel) && CheckReverseTunnelLicenseAvailability();
            return isAvailable;
        }

        private bool CheckReverseTunnelLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // Returns from inside the block, so the default true remains only before login or
                // without a license.
                return License.iNumReverseTunnelClient != 0 || IsLicenseExceeded(LicenseItem.ReverseTunnelClient);
            }

            return isAvailable;
        }

        private bool CheckReverseTunnelServerAvailability()
        {
            // The reverse tunnel server follows the client pattern with the server entry.
            bool isAvailable = IsAvailable(FeaturesGuid.ReverseTunnelServer) && CheckReverseTunnelServerLicenseAvailability();
            return isAvailable;
        }

        private bool CheckReverseTunnelServerLicenseAvailability()
        {
            bool isAvailable = true;

            if (Proxy != null && Proxy.Login.IsLoggedOn && License != null)
            {
                // A nonzero server count or an exceeded server limit makes it available after
                // login.
                return License.iNumReverseTunnelServer != 0 || IsLicenseExceeded(LicenseItem.ReverseTunnelServer);
            }

            return isAvailable;
        }

        /// <summary>
        /// Check the availability of WorkstationMgmt
        /// </summary>
        private bool CheckWorkstationManagementAvailability()
        {
            // Defaults to false. Workstation management stays off before login or when the access
            // rights category cannot be retrieved.
            bool isAvailable = false;
            // The access rights category comes from the platform flags rather than the platform UI
            // flags used by the map and correlation checks.
            PlatformFeatureFlags.AccessRightsFlags accessRightsFlag = this.RetrieveFeatureFlagCategory<PlatformFeatureFlags.AccessRightsFlags>();
            if (accessRightsFlag != null)
            {
                // Needs the WorkstationMgmtSC entry and the WorkstationBasedAccessRightsEnabled
                // flag.
                isAvailable = IsAvailable(FeaturesGuid.WorkstationMgmtSC) && accessRightsFlag.WorkstationBasedAccessRightsEnabled;
            }
            return isAvailable;
        }

        /// <summary>
        /// Looks up one feature flag by key for the checks above and returns null whenever it
        /// cannot be read.
        /// </summary>
        private FeatureFlagData GetFeatureFlag(string flagKey)
        {
            FeatureFlagData flagData = null;
            // Returns null when the proxy or its flag manager is missing.
            if (Proxy?.FeatureFlagManager != null)
            {
                try
                {
                    // InvalidOperationException from the lookup is turned into null; other
                    // exceptions propagate. Callers treat null as false for duplicate reads and
                    // communications, and as continue for the certificate flags.
                    flagData = Proxy.FeatureFlagManager.GetFeatureFlagData(flagKey);
                }
                catch (InvalidOperationException)
                {
                    flagData = null;
                }
            }

            // Null tells callers that no flag data was read; each caller decides what that means.
            return flagData;
        }

        /// <summary>
        /// Check the availability of a feature.
        /// </summary>
        bool IsAvailable(string guid)
        {
            // Unknown features count as available: the feature manager's answer applies only when
            // it knows the GUID. In compact mode, m_scOnlineFeatures is consulted first and wins
            // over the feature manager.
            bool isAvailable = true;

            // Return false if the feature is not available in the SC web application.
            if (FeatureAvailabilityManager.IsSecurityCenterCompact && m_scOnlineFeatures.Contains(new Guid(guid)) == false)
                return false;

            // new Guid above throws FormatException on text that is not a GUID. Parsing lets the
            // allowlist match regardless of case or braces, while GetFeature receives the original
            // string unchanged.
            FeatureItem featureItem = FeatureAvailabilityManager.Instance.GetFeature(guid);
            if (featureItem != null)
                isAvailable = featureItem.IsAvailable;

            // True unless compact mode excluded the GUID or the feature manager knows it and
            // reports it unavailable.
            return isAvailable;
        }

        #endregion
    }
}
