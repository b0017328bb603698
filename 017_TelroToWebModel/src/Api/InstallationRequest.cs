using System;

namespace TelroTo.Web.Model.Api
{
    /// <summary>
    /// Product to install, and the state in which to start the installation.
    /// </summary>
    public class InstallationRequest
    {
        /// <summary>
        /// The unique identifier of the product to install.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The state with which to start the product installation with.
        /// </summary>
        public InstallationRequestState State { get; set; }
    }
}
