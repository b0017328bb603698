/*
 * Describes one product found by an update check: name, friendly version, severity, id, optional
 * prerequisite id, product type, new version, release notes link, and downloaded and required
 * flags.
 */
using TelroTo.Common;
using TelroTo.OnlineServiceProxy.Models.Updates;
using System;

namespace TelroTo.OnlineServiceProxy.Models
{
    public class CheckForUpdateProductResult
    {
        public string Name { get; set; }
        public string FriendlyVersionName { get; set; }
        public UpdateSeverity UpdateSeverity { get; set; }
        public int Id { get; set; }
        public int? PrerequisiteId { get; set; }
        public GpackItemType ProductType { get; set; }
        public Version NewVersion { get; set; }
        public string ReleaseNotesUrl { get; set; }
        public bool IsProductDownloaded { get; set; }
        public bool IsUpdateRequired { get; set; }
    }
}
