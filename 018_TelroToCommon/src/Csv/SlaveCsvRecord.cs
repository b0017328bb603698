using System;

namespace TelroTo.Common.Csv
{
    /// <summary>
    /// One enrolled machine in the machines CSV export: its state, the installed version of each
    /// product and the version of the update waiting for it.
    /// </summary>
    public class SlaveCsvRecord : IComparable<SlaveCsvRecord>
    {
        public string Name { get; set; }
        public bool IsServer { get; set; }
        /// <summary>
        /// Nullable, so a machine without a synchronization time leaves its cell empty.
        /// </summary>
        public DateTime? LastSync { get; set; }
        public string ConnectionState { get; set; }

        /// <summary>
        /// Each product here has its installed (Actual) and pending (Update) version, both as build
        /// number and friendly name. Column order comes from the map, not from this order.
        /// </summary>
        public string SecurityCenterActualVersionBuildNumber { get; set; }
        public string SecurityCenterActualVersionFriendlyName { get; set; }
        public string SecurityCenterUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterUpdateVersionFriendlyName { get; set; }
        public string InstalledFeatures { get; set; }

        public string SecurityCenterSdkActualVersionBuildNumber { get; set; }
        public string SecurityCenterSdkActualVersionFriendlyName { get; set; }
        public string SecurityCenterSdkUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterSdkUpdateVersionFriendlyName { get; set; }

        public string SecurityCenterMobileActualVersionBuildNumber { get; set; }
        public string SecurityCenterMobileActualVersionFriendlyName { get; set; }
        public string SecurityCenterMobileUpdateVersionBuildNumber { get; set; }
        public string SecurityCenterMobileUpdateVersionFriendlyName { get; set; }

        public string StreamvaultControlPanelActualVersionBuildNumber { get; set; }
        public string StreamvaultControlPanelActualVersionFriendlyName { get; set; }
        public string StreamvaultControlPanelUpdateVersionBuildNumber { get; set; }
        public string StreamvaultControlPanelUpdateVersionFriendlyName { get; set; }

        /// <summary>
        /// These three products carry only the pending update, with no installed version.
        /// </summary>
        public string LantedorUpdateServiceUpdate { get; set; }
        public string SystemAvailabilityMonitorUpdate { get; set; }
        public string WindowsUpdate { get; set; }

        /// <summary>
        /// Rows are ordered by machine name, ignoring case.
        /// </summary>
        public int CompareTo(SlaveCsvRecord other)
        {
            // A null other sorts first. Ordinal comparison ignoring case compares character by
            // character, so "pc-10" sorts before "pc-2".
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
