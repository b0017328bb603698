/*
 * Gpack configuration: when it was generated, the list of updates, the application's own package,
 * and compatibility alerts.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class ApplicationContent
    {
        public int GpackId { get; set; }
        public string DownloadUrl { get; set; }
        public string ReleaseNotesUrl { get; set; }
        /// <summary>
        /// Application and SelfUpdater share ApplicationProduct's hash, name, version and product
        /// id.
        /// </summary>
        public ApplicationProduct Application { get; set; }
        public ApplicationProduct SelfUpdater { get; set; }
        public bool IsUpdateRequired { get; set; }
        public long FileSize { get; set; }
    }

    public class ApplicationProduct
    {
        public string Hash { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public Guid ProductId { get; set; }
    }

    public class GpackConfiguration
    {
        public DateTime GeneratedDate { get; set; }
        /// <summary>
        /// The elements are the abstract Update, so each one is deserialized through
        /// UpdateConverter into the subclass named by its Type.
        /// </summary>
        public List<Update> Updates { get; set; }
        public ApplicationContent ApplicationContent { get; set; }
        public List<CompatibilityAlert> CompatibilityAlerts { get; set; }
    }
}
