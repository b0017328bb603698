/*
 * Carries the application content part of the online service response: a gpack id, download and
 * release notes links, the application and self updater product entries, and whether the update is
 * required.
 */
using TelroTo.Common;
using TelroTo.OnlineServiceProxy.Models;
using System;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Gets Online service application content
    /// Online health service code: ApplicationContent.cs
    /// </summary>
    public class ApplicationContent
    {
        public int GpackId { get; set; }
        public string DownloadUrl { get; set; }
		public string ReleaseNotesUrl { get; set; }
		public ApplicationProduct Application { get; set; }
		public ApplicationProduct SelfUpdater { get; set; }
        public bool IsUpdateRequired { get; set; }
    }

    public class ApplicationProduct
    {
        public string Hash { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
    }
}
