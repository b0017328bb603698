using TelroTo.Web.Model.Web.Slaves;

namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Master role, Security Center directory and main GUS connection string for a server.
    /// </summary>
    public class MasterGusParameters
    {
        /// <summary>
        /// If the server is configured to running as master.
        /// </summary>
        public bool IsMaster { get; set; }
        
        /// <summary>
        /// The Security Center installation directory.
        /// </summary>
        public string SecurityCenterDirectory { get; set; }

        /// <summary>
        /// The main GUS connection string.
        /// </summary>
        public string MasterConnectionString { get; set; }
    }
}
