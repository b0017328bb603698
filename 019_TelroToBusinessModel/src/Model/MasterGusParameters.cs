using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model
{
    /// <summary>
    ///     Class representing information related to the master GUS.
    /// </summary>
    public class MasterGusParameters
    {
        /// <summary>
        ///     GetGusParameters defines whether updates are available or not (System Updater version)
        /// </summary>
        public bool AreUpdatesAvailable { get; set; }

        /// <summary>
        ///     GetGusParameters defines whether Security Center is to be installed on the machine
        ///     Set to True when adding a Server/Director to master, False if added as Workstation.
        /// </summary>
        public bool IsMaster { get; set; }

        /// <summary>
        ///     GetGusParameters gets the connection string from SC
        /// </summary>
        public string MasterConnectionString { get; set; }

        /// <summary>
        ///     GetGusParameters defines the path to Security Center, if installed.
        /// </summary>
        public string SecurityCenterDirectory { get; set; }

        /// <summary>
        ///     GetGusParameters returns servers
        /// </summary>
        public List<SlaveConfiguration> Servers { get; set; }

        /// <summary>
        ///     GetGusParameters returns the connections defined on the master but that aren't reachable.
        /// </summary>
        public List<SlaveConfiguration> UnreachableWorkstations { get; set; }

        /// <summary>
        ///     GetGusParameters returns workstations
        /// </summary>
        public List<SlaveConfiguration> Workstations { get; set; }

        /// <summary>
        ///     Internet requests go through the main GUS
        /// </summary>
        public bool UseMainAsProxy { get; set; }

        /// <summary>
        ///     Number of times a request may be forwarded from one GUS to another
        /// </summary>
        public int MaxRequestForwards { get; set; }

        /// <summary>
        ///     The Security Center integration of the GUS is disabled
        /// </summary>
        public bool IsScGusIntegrationDisabled { get; set; }

    }
}
