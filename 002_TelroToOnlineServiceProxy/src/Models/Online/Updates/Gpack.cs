/*
 * Describes one gpack: its id, product, names, hash, download URL, type, size and version.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Products;
using System;

namespace TelroTo.OnlineServiceProxy.Models.Online.Updates
{
    public class Gpack
    {
        public int GpackId { get; set; }

        public Guid ProductId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Hash { get; set; }
        public string DownloadUrl { get; set; }

        public GpackType GpackType { get; set; }

        /// <summary>
        /// Size of the file at DownloadUrl.
        /// </summary>
        public long FileSize { get; set; }

        public string Version { get; set; }
    }
}
