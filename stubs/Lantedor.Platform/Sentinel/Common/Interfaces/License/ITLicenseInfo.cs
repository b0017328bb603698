// Stand-in for the host's Lantedor.Sentinel.Common.Interfaces.License.ITLicenseInfo; the host is not shipped.
namespace Lantedor.Sentinel.Common.Interfaces.License
{
    /// <summary>
    /// The license of the system, as the directory gives it.
    /// </summary>
    public interface ITLicenseInfo
    {
        LicenseObject ActualLicenseObject { get; }

        int AdfsRolesCount { get; }

        bool AdvancedAutomation { get; }

        bool ArchiverEncryption { get; }

        bool AssetManagement { get; }

        bool AutoVuFeaturesEnabled { get; }

        int AuxiliaryArchivers { get; }

        bool BasicAutomation { get; }

        int CCTVKeyboards { get; }

        bool CameraAudio { get; }

        bool CameraBlocking { get; }

        bool Charts { get; }

        int CustomCameras { get; }

        int DVRInputs { get; }

        bool Dashboards { get; }

        bool DesfireConfiguration { get; }

        int EdgeAnalyticsCameras { get; }

        bool EdgeRecording { get; }

        int EntitySyncronizers { get; }

        int FailoverArchivers { get; }

        int FailoverDirectories { get; }

        bool ForensicSearch { get; }

        bool HardwareAcceleration { get; }

        bool Ingestion { get; }

        int IngestionDataSourcesCount { get; }

        bool IntrusionDetectionEnabled { get; }

        string KiwiModule { get; }

        bool MediaSdk { get; }

        bool MobileServerFeaturesEnabled { get; }

        int NumberOfCameraIntegrityMonitors { get; }

        int NumberOfIncidentManagers { get; }

        int NumberOfMobileServers { get; }

        int NumberOfPrivacyProtectionStreams { get; }

        int NumberOfPromotionCameras { get; }

        bool OmnicastFeaturesEnabled { get; }

        int OpenIdRolesCount { get; }

        int PanoramicCameras { get; }

        bool PlanManagerAdvancedMap { get; }

        bool PlanManagerArcGIS { get; }

        bool PlanManagerBasic { get; }

        bool PlanManagerGIS { get; }

        bool PluginSdk { get; }

        bool RemoteSecurityDesk { get; }

        int RestrictedCamerasCount { get; }

        int RtspStreams { get; }

        int Saml2RolesCount { get; }

        bool SecurityCenterCompact { get; }

        bool SmartCardEncoding { get; }

        bool SupportsCustomFields { get; }

        bool SynergisFeaturesEnabled { get; }

        bool ThreatLevel { get; }

        bool WebSDK { get; }

        bool fAntipassback { get; }

        bool fBadge { get; }

        bool fCSVImport { get; }

        bool fEmail { get; }

        bool fMacro { get; }

        bool fMaxOccupancy { get; }

        bool fPeopleCounting { get; }

        bool fSynergisIX { get; }

        bool fUSBReader { get; }

        bool fVisitors { get; }

        bool fXmlImportModule { get; }

        int iAutoVuGeocoding { get; }

        int iAutoVuMapping { get; }

        int iCustomField { get; }

        int iNumAutoVuCityParkingEnforcement { get; }

        int iNumAutoVuDataExporterEndpoints { get; }

        int iNumAutoVuDataExporterJson2Endpoints { get; }

        int iNumAutoVuExternalSystem { get; }

        int iNumAutoVuFixedSharp { get; }

        int iNumAutoVuLawEnforcement { get; }

        int iNumAutoVuLightParkingEnforcements { get; }

        int iNumAutoVuMlpiPatrollers { get; }

        int iNumAutoVuMotoscans { get; }

        int iNumAutoVuParkingZones { get; }

        int iNumAutoVuPatrollersWithMapInfo { get; }

        int iNumAutoVuUniversityParkingEnforcement { get; }

        int iNumOfActiveDirectories { get; }

        int iNumOfCameras { get; }

        int iNumOfCardholders { get; }

        int iNumOfCashRegisters { get; }

        int iNumOfController { get; }

        int iNumOfFederation { get; }

        int iNumOfInputs { get; }

        int iNumOfIntrusionUnits { get; }

        int iNumOfMobileCredManager { get; }

        int iNumOfOutputs { get; }

        int iNumOfReaders { get; }

        int iNumReverseTunnelClient { get; }

        int iNumReverseTunnelServer { get; }
    }
}
