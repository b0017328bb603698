using System;

namespace TelroTo.Web.Model.Web.Updates.UpdateSelection
{
    /// <summary>
    /// An update offered for selection. Version is a display string and is not a parsed Version.
    /// </summary>
    public class Update
    {
        /// <summary>
        /// The update id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The product guid id.
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// The product name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The product version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// A bool indicating if this update is an initial major /medium update.
        /// </summary>
        public bool IsInitialMajor { get; set; }

        /// <summary>
        /// A bool indicating if the update is a patch.
        /// </summary>
        public bool IsPatch { get; set; }
    }
}
