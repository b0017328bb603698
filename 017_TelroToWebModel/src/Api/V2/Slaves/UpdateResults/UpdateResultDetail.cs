using TelroTo.Web.Model.Api.V2.Slaves.Updates;
using System;

namespace TelroTo.Web.Model.Api.V2.Slaves.UpdateResults
{
    /// <summary>
    /// Describe the updates results after an async install/uninstall request.
    /// </summary>
    public class UpdateResultDetail
    {
        #region Properties

        /// <summary>
        /// Update product id
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Details of the operation.
        /// </summary>
        public string? Details { get; set; }

        /// <summary>
        /// Version number of the application.
        /// </summary>
        public string? Version { get; set; }

        /// <summary>
        /// Result information for specified operation.
        /// </summary>
        public UpdateOperationResult UpdateResult { get; set; }

        #endregion Properties
    }
}
