namespace TelroTo.Web.Model.Api.V1.Diagnostics
{
    /// <summary>
    /// Codes are grouped by hundred-thousands: 2xxxxx system, 3xxxxx updates, 4xxxxx reports,
    /// 5xxxxx firmware, 6xxxxx other. New codes should stay inside their group.
    /// </summary>
    public enum DiagnosticCode
    {
        None = 0,

        // System related
        DiskSpace = 200001,
        GusPasswordInitialized = 200002,
        GusCertificate = 200003,
        MainGusConnection = 200004,

        // Update related
        UpdatesCheck = 300001,
        UpdateServiceEndpoint = 300002,
        DownloadCenterEndpoint = 300003,

        // System report related
        InventoryReport = 400001,
        MachineReport = 400002,
        SystemReportEndpoint = 400003,
        SystemReportAuthentication = 400004,

        // Firmware recommendation related
        FirmwareRecommendations = 500001,
        FirmwareRecommendationsEndpoint = 500002,
        FirmwareRecommendationsAuthentication = 500003,

        RestPassword = 600001,
        LicenseActivation = 600002,

        // Names used by the web proxy (001); aliases where the web model has the same meaning.
        PasswordSet = GusPasswordInitialized,
        PasswordNotSet = GusPasswordInitialized
    }
}
