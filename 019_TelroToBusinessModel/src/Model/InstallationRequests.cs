using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The installation runs of a machine, latest results included.
    /// </summary>
    public class InstallationRequests
    {
        private List<InstallationRequest> _installationRequests;

        /// <summary>
        /// Never null: reading it creates an empty list.
        /// </summary>
        public List<InstallationRequest> InstallationRequestsList
        {
            get { return _installationRequests ?? (_installationRequests = new List<InstallationRequest>()); }
            set { _installationRequests = value; }
        }
    }
}
