using TelroTo.Common;
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// State of one machine in the master's list of slaves.
    /// </summary>
    public class SlaveConfiguration
    {
        /// <summary>
        /// List of error messages received from the server
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Slave hostname
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// Slave is the local machine
        /// </summary>
        public bool IsLocal { get; set; }
        /// <summary>
        /// Main server flag
        /// </summary>
        public bool IsMainServer { get; set; }
        /// <summary>
        /// Slave is the master
        /// </summary>
        public bool IsMaster { get; set; }
        /// <summary>
        /// Slave is unreachable
        /// </summary>
        public bool IsUnreachable { get; set; }
        /// <summary>
        /// Tells if the master can reach the slave
        /// </summary>
        public UpdateServiceState ServiceState { get; set; }

        /// <summary>
        /// Returns the unique identifier of the system.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        /// <summary>
        /// Slave address
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Private addresses of the slave
        /// </summary>
        public List<string> PrivateAddresses { get; set; }
    }
}
