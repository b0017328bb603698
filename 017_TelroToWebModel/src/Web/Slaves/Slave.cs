using TelroTo.Web.Model.Web.Alerts;
using System.Collections.Generic;
using TelroTo.Web.Model.Web.Updates;

namespace TelroTo.Web.Model.Web.Slaves
{
    /// <summary>
    /// Status view of one slave. AlertCount and MostSevereAlertLevel describe the same alert set
    /// and should be kept consistent. LastSync is a string, and Products may be null.
    /// </summary>
    public class Slave
    {
        /// <summary>
        /// The Slave ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The Slave Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The last time the Primary GUS communicated with the Slave.
        /// </summary>
        public string LastSync { get; set; }

        /// <summary>
        /// The Slave state.
        /// </summary>
        public GusState State { get; set; }

        /// <summary>
        /// The products installed.
        /// </summary>
        public List<LocalProductsAndUpdatesResult> Products { get; set; }

        /// <summary>
        /// The number of alerts the slave has.
        /// </summary>
        public int AlertCount { get; set; }

        /// <summary>
        /// The most severe alert level currently existing in the slave's alert table.
        /// </summary>
        public AlertLevel MostSevereAlertLevel { get; set; }

        /// <summary>
        /// The slave's enrollment state.
        /// </summary>
        public SlaveEnrollmentState EnrollmentState { get; set; }

        /// <summary>
        /// The slave's type.
        /// </summary>
        public SlaveType Type { get; set; }

        /// <summary>
        /// Indicate how the API connect with the slave.
        /// </summary>
        public ConnectionState ConnectionState { get; set; }

        /// <summary>
        /// The connection to the GUS exists only if both endpoints are using the same certificate.
        /// </summary>
        public ConnectionStatus ConnectionStatus { get; set; }

    }
}
