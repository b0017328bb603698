using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    /// <summary>
    /// One item of a gpack: what it installs, where it comes from and how its installation went.
    /// </summary>
    public class GpackItem
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DownloadUrl { get; set; }

        public string GpackLocation { get; set; }

        public string ItemPath { get; set; }

        public string Hash { get; set; }

        public GpackItemType Type { get; set; }

        public Guid ProductId { get; set; }

        public Version Version { get; set; }

        public Version InstalledVersion { get; set; }

        public long FileSize { get; set; }

        public int Order { get; set; }

        public bool IsInstallable { get; set; }

        public bool IsInstalled { get; set; }

        public bool IsPrerequisite { get; set; }

        public string PrerequisiteHash { get; set; }

        public string PrerequisiteName { get; set; }

        public InstallationProgress InstallationState { get; set; }

        public string InstallationSteps { get; set; }

        public string InstallationResultDetail { get; set; }

        public bool InstallationNeedsReboot { get; set; }

        public int NumberOfRebootsDuringInstallation { get; set; }

        public bool PreparationFailed { get; set; }

        public List<GusErrorCode> ErrorCodes { get; set; }

        public List<string> Validations { get; set; }

        public List<string> Warnings { get; set; }

        /// <summary>
        /// The version as text, null when there is none.
        /// </summary>
        public string VersionString => Version?.ToString();

        /// <summary>
        /// The installed version as text, null when there is none.
        /// </summary>
        public string InstalledVersionString => InstalledVersion?.ToString();

        /// <summary>
        /// Adds a line to the installation result detail.
        /// </summary>
        public void AddInstallationResultDetail(string detail)
        {
            if (string.IsNullOrEmpty(detail))
            {
                return;
            }

            InstallationResultDetail = string.IsNullOrEmpty(InstallationResultDetail) ? detail : InstallationResultDetail + Environment.NewLine + detail;
        }
    }
}
