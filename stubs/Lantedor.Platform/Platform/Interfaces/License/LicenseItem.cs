// Stand-in for the host's Lantedor.Platform.Interfaces.License.LicenseItem; the host is not shipped.
namespace Lantedor.Platform.Interfaces.License
{
    /// <summary>
    /// A licensed item: one of the platform's items below, or a custom item that a license entry names.
    /// </summary>
    public class LicenseItem
    {
        public static readonly LicenseItem AccessManager = new LicenseItem("AccessManager");
        public static readonly LicenseItem ActiveDirectories = new LicenseItem("ActiveDirectories");
        public static readonly LicenseItem AdvancedAutomation = new LicenseItem("AdvancedAutomation");
        public static readonly LicenseItem Antipassback = new LicenseItem("Antipassback");
        public static readonly LicenseItem ArchiverEncryption = new LicenseItem("ArchiverEncryption");
        public static readonly LicenseItem AssetManagement = new LicenseItem("AssetManagement");
        public static readonly LicenseItem AutoVuCityParkingEnforcementCount = new LicenseItem("AutoVuCityParkingEnforcementCount");
        public static readonly LicenseItem AutoVuDataExporterEndpointCount = new LicenseItem("AutoVuDataExporterEndpointCount");
        public static readonly LicenseItem AutoVuDataExporterJson2EndpointsCount = new LicenseItem("AutoVuDataExporterJson2EndpointsCount");
        public static readonly LicenseItem AutoVuExternalSystemCount = new LicenseItem("AutoVuExternalSystemCount");
        public static readonly LicenseItem AutoVuFixedSharpCount = new LicenseItem("AutoVuFixedSharpCount");
        public static readonly LicenseItem AutoVuGeocoding = new LicenseItem("AutoVuGeocoding");
        public static readonly LicenseItem AutoVuLawEnforcementCount = new LicenseItem("AutoVuLawEnforcementCount");
        public static readonly LicenseItem AutoVuMapping = new LicenseItem("AutoVuMapping");
        public static readonly LicenseItem AutoVuMlpiPatrollerCount = new LicenseItem("AutoVuMlpiPatrollerCount");
        public static readonly LicenseItem AutoVuMotoscanCount = new LicenseItem("AutoVuMotoscanCount");
        public static readonly LicenseItem AutoVuParkingEnforcementLightCount = new LicenseItem("AutoVuParkingEnforcementLightCount");
        public static readonly LicenseItem AutoVuPatrollersWithMapInfoCount = new LicenseItem("AutoVuPatrollersWithMapInfoCount");
        public static readonly LicenseItem AutoVuUniversityParkingEnforcementCount = new LicenseItem("AutoVuUniversityParkingEnforcementCount");
        public static readonly LicenseItem AutoVuXmlImportModule = new LicenseItem("AutoVuXmlImportModule");
        public static readonly LicenseItem AutovuParkingZoneCount = new LicenseItem("AutovuParkingZoneCount");
        public static readonly LicenseItem AuxiliaryArchivers = new LicenseItem("AuxiliaryArchivers");
        public static readonly LicenseItem Badge = new LicenseItem("Badge");
        public static readonly LicenseItem BasicAutomation = new LicenseItem("BasicAutomation");
        public static readonly LicenseItem CCTVKeyboards = new LicenseItem("CCTVKeyboards");
        public static readonly LicenseItem CSVImport = new LicenseItem("CSVImport");
        public static readonly LicenseItem CameraAudio = new LicenseItem("CameraAudio");
        public static readonly LicenseItem CameraBlocking = new LicenseItem("CameraBlocking");
        public static readonly LicenseItem Cameras = new LicenseItem("Cameras");
        public static readonly LicenseItem Cardholder = new LicenseItem("Cardholder");
        public static readonly LicenseItem CashRegisters = new LicenseItem("CashRegisters");
        public static readonly LicenseItem Charts = new LicenseItem("Charts");
        public static readonly LicenseItem CustomCameras = new LicenseItem("CustomCameras");
        public static readonly LicenseItem CustomField = new LicenseItem("CustomField");
        public static readonly LicenseItem DVRInputs = new LicenseItem("DVRInputs");
        public static readonly LicenseItem Dashboards = new LicenseItem("Dashboards");
        public static readonly LicenseItem DesfireConfiguration = new LicenseItem("DesfireConfiguration");
        public static readonly LicenseItem EdgeAnalyticsCameras = new LicenseItem("EdgeAnalyticsCameras");
        public static readonly LicenseItem EdgeRecording = new LicenseItem("EdgeRecording");
        public static readonly LicenseItem Email = new LicenseItem("Email");
        public static readonly LicenseItem EntitySynchronizers = new LicenseItem("EntitySynchronizers");
        public static readonly LicenseItem FailoverArchivers = new LicenseItem("FailoverArchivers");
        public static readonly LicenseItem FailoverDirectories = new LicenseItem("FailoverDirectories");
        public static readonly LicenseItem Federation = new LicenseItem("Federation");
        public static readonly LicenseItem ForensicSearch = new LicenseItem("ForensicSearch");
        public static readonly LicenseItem HardwareAcceleration = new LicenseItem("HardwareAcceleration");
        public static readonly LicenseItem Ingestion = new LicenseItem("Ingestion");
        public static readonly LicenseItem IngestionDataSources = new LicenseItem("IngestionDataSources");
        public static readonly LicenseItem Input = new LicenseItem("Input");
        public static readonly LicenseItem IntrusionDetection = new LicenseItem("IntrusionDetection");
        public static readonly LicenseItem IntrusionUnits = new LicenseItem("IntrusionUnits");
        public static readonly LicenseItem KiwiModule = new LicenseItem("KiwiModule");
        public static readonly LicenseItem Macro = new LicenseItem("Macro");
        public static readonly LicenseItem MaxOccupancy = new LicenseItem("MaxOccupancy");
        public static readonly LicenseItem MediaSdk = new LicenseItem("MediaSdk");
        public static readonly LicenseItem MobileCredentialManager = new LicenseItem("MobileCredentialManager");
        public static readonly LicenseItem MobileServers = new LicenseItem("MobileServers");
        public static readonly LicenseItem NumberOfAdfsRoles = new LicenseItem("NumberOfAdfsRoles");
        public static readonly LicenseItem NumberOfCameraIntegrityMonitors = new LicenseItem("NumberOfCameraIntegrityMonitors");
        public static readonly LicenseItem NumberOfIncidentManagers = new LicenseItem("NumberOfIncidentManagers");
        public static readonly LicenseItem NumberOfOpenIdRoles = new LicenseItem("NumberOfOpenIdRoles");
        public static readonly LicenseItem NumberOfPrivacyProtectionStreams = new LicenseItem("NumberOfPrivacyProtectionStreams");
        public static readonly LicenseItem NumberOfSaml2Roles = new LicenseItem("NumberOfSaml2Roles");
        public static readonly LicenseItem Output = new LicenseItem("Output");
        public static readonly LicenseItem PanoramicCameras = new LicenseItem("PanoramicCameras");
        public static readonly LicenseItem PeopleCount = new LicenseItem("PeopleCount");
        public static readonly LicenseItem PluginSdk = new LicenseItem("PluginSdk");
        public static readonly LicenseItem PromotionCameras = new LicenseItem("PromotionCameras");
        public static readonly LicenseItem Reader = new LicenseItem("Reader");
        public static readonly LicenseItem RemoteSecurityDesk = new LicenseItem("RemoteSecurityDesk");
        public static readonly LicenseItem RestrictedCameraCount = new LicenseItem("RestrictedCameraCount");
        public static readonly LicenseItem ReverseTunnelClient = new LicenseItem("ReverseTunnelClient");
        public static readonly LicenseItem ReverseTunnelServer = new LicenseItem("ReverseTunnelServer");
        public static readonly LicenseItem RtspStreams = new LicenseItem("RtspStreams");
        public static readonly LicenseItem SecurityCenterCompact = new LicenseItem("SecurityCenterCompact");
        public static readonly LicenseItem SipeliaBase = new LicenseItem("SipeliaBase");
        public static readonly LicenseItem SipeliaCommunicationPackage = new LicenseItem("SipeliaCommunicationPackage");
        public static readonly LicenseItem SipeliaFullDuplexConnection = new LicenseItem("SipeliaFullDuplexConnection");
        public static readonly LicenseItem SmartCardEncoding = new LicenseItem("SmartCardEncoding");
        public static readonly LicenseItem SynergisIX = new LicenseItem("SynergisIX");
        public static readonly LicenseItem ThreatLevel = new LicenseItem("ThreatLevel");
        public static readonly LicenseItem USBReader = new LicenseItem("USBReader");
        public static readonly LicenseItem UseEnhancedCardholderManagementPlugin = new LicenseItem("UseEnhancedCardholderManagementPlugin");
        public static readonly LicenseItem Visitors = new LicenseItem("Visitors");
        public static readonly LicenseItem WebSdk = new LicenseItem("WebSdk");

        public LicenseItem(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override bool Equals(object obj) => obj is LicenseItem other && other.Name == Name;

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => Name;
    }
}
