/*
 * Base of every kind of update the online service offers, carrying its identity, version, type,
 * severity, download and release-notes addresses, the prerequisite to install first, the allowed
 * options, its current state, size and product.
 */
using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// An update available for a product.
    /// </summary>
    public abstract class Update
    {
        public int Id { get; set; }

        public string Hash { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public Version Version { get; set; }

        public UpdateType Type { get; set; }

        public UpdateSeverity Severity { get; set; }

        public string DownloadUrl { get; set; }

        public string ReleaseNotesUrl { get; set; }

        public PrerequisiteUpdate Prerequisite { get; set; }

        public bool IsUpdateRequired { get; set; }

        public UpdateOptionsInformation OptionsInfo { get; set; }

        public UpdateState State { get; set; }

        public long FileSize { get; set; }

        public Guid ProductId { get; set; }
    }
}
