using System;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// An available update. PrerequisiteGpackIds starts empty when the update has no prerequisites.
    /// </summary>
    public class ProductUpdate
    {
        /// <summary>
        /// Unique identifier of the update.
        /// </summary>
        public int GpackId { get; set; }

        /// <summary>
        /// Unique identifier of the product.
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Friendly name of the product.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Version of the update in a format that can be parsed to the .NET's Version type.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// URL of the release notes.
        /// </summary>
        public string ReleaseNotesUrl { get; set; }

        /// <summary>
        /// Unique indentifier of the prerequisites required for this update.
        /// </summary>
        public int [] PrerequisiteGpackIds { get; set; } = new int[0];
    }
}
