using System;
using System.Collections.Generic;

using TelroTo.Web.Model.Api.V2.Slaves.Updates;

namespace TelroTo.Web.Model.Api.V2.Slaves.UpdateResults
{
    /// <summary>
    /// Describe the results after an async install/uninstall request.
    /// </summary>
    public class UpdateResult
    {
        #region Properties

        /// <summary>
        /// Result time stamp.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The operation performed.
        /// </summary>
        public UpdateOperation Operation { get; set; }

        /// <summary>
        /// Null when the result carries no per-product details.
        /// </summary>
        public IEnumerable<UpdateResultDetail>? UpdateResultDetails { get; set; }

        #endregion Properties
    }
}
