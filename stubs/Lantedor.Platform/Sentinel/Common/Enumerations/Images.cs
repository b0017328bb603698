// Stand-in for the host's Lantedor.Sentinel.Common.Enumerations.Images; the host is not shipped.
namespace Lantedor.Sentinel.Common.Enumerations
{
    /// <summary>
    /// The platform's image tables, by size; an image is its id in the table.
    /// </summary>
    public static class Images
    {
        public enum SmallImage
        {
            AnalyticsCameras = 10000,
            CameraBlocking,
            Door,
            FederatedEntityOverlay,
            HardwareAce,
            LicenseAdvancedSearch,
            LicenseAuxiliaryArchivers,
            LicenseCCTVKeyboard,
            LicenseCameraAudio,
            LicenseCameraIntegrity,
            LicenseCameras,
            LicenseDataExporterEndpoints,
            LicenseExternalSystem,
            LicenseFailoverArchiver,
            LicenseFipsEncryption,
            LicenseKiwi,
            LicenseLawEnforcement,
            LicenseMapping,
            LicenseSharp,
            LicenseSoc,
            LicenseTimeParking,
            License_EdgeRecording,
            LprReadsReport,
            MotorcycleAssignedMonthlyParking,
            ThreatLevelIconMissing,
            UniversalStreamProtection,
            SmallImage20 = 20,
            SmallImage63 = 63,
            SmallImage69 = 69,
            SmallImage302 = 302,
            SmallImage353 = 353,
            SmallImage392 = 392,
            SmallImage499 = 499,
            SmallImage503 = 503,
            SmallImage508 = 508,
            SmallImage513 = 513,
            MapsArea
        }

        public enum MediumImage
        {
            TaskDescriptor_Folder
        }

        public enum LargeImage
        {
            CameraConnected,
            ReadReports,
            TaskDescriptor_Folder,
            Map
        }

        public enum BrandImage
        {
            AutoVu,
            Omnicast
        }
    }
}
