using CsvHelper.Configuration;

namespace TelroTo.Common.Csv
{
    /// <summary>
    /// Columns of the machines CSV export, in order, with their headers.
    /// </summary>
    public sealed class SlaveCsvRecordMap : ClassMap<SlaveCsvRecord>
    {
        /// <summary>
        /// Columns are written in the order of these Map calls. The header texts are the file's
        /// format, so renaming or reordering one changes the export for every reader.
        /// </summary>
        public SlaveCsvRecordMap()
        {
            Map(m => m.Name).Name("Machine");
            Map(m => m.IsServer).Name("Server");
            Map(m => m.LastSync).Name("Last synchronization");
            Map(m => m.ConnectionState).Name("Connection");
            Map(m => m.SecurityCenterActualVersionBuildNumber).Name("Security Center version");
            Map(m => m.SecurityCenterActualVersionFriendlyName).Name("Security Center release");
            Map(m => m.SecurityCenterUpdateVersionBuildNumber).Name("Security Center update version");
            Map(m => m.SecurityCenterUpdateVersionFriendlyName).Name("Security Center update release");
            // The features column sits between the Security Center and SDK columns.
            Map(m => m.InstalledFeatures).Name("Security Center features");
            Map(m => m.SecurityCenterSdkActualVersionBuildNumber).Name("SDK version");
            Map(m => m.SecurityCenterSdkActualVersionFriendlyName).Name("SDK release");
            Map(m => m.SecurityCenterSdkUpdateVersionBuildNumber).Name("SDK update version");
            Map(m => m.SecurityCenterSdkUpdateVersionFriendlyName).Name("SDK update release");
            Map(m => m.SecurityCenterMobileActualVersionBuildNumber).Name("Mobile version");
            Map(m => m.SecurityCenterMobileActualVersionFriendlyName).Name("Mobile release");
            Map(m => m.SecurityCenterMobileUpdateVersionBuildNumber).Name("Mobile update version");
            Map(m => m.SecurityCenterMobileUpdateVersionFriendlyName).Name("Mobile update release");
            Map(m => m.StreamvaultControlPanelActualVersionBuildNumber).Name("Streamvault Control Panel version");
            Map(m => m.StreamvaultControlPanelActualVersionFriendlyName).Name("Streamvault Control Panel release");
            Map(m => m.StreamvaultControlPanelUpdateVersionBuildNumber).Name("Streamvault Control Panel update version");
            Map(m => m.StreamvaultControlPanelUpdateVersionFriendlyName).Name("Streamvault Control Panel update release");
            // The last three columns hold update versions only, matching the record.
            Map(m => m.LantedorUpdateServiceUpdate).Name("Update Service update");
            Map(m => m.SystemAvailabilityMonitorUpdate).Name("System Availability Monitor update");
            Map(m => m.WindowsUpdate).Name("Windows update");
        }
    }
}
