using TelroTo.Web.Model.Web.Slaves;
using System.Collections.Generic;

namespace TelroTo.Web.Model.Web.Settings
{
    /// <summary>
    /// Full GUS configuration. The nullable flags allow a value to stay unset, as distinct from
    /// false. ServerAdminPort is a plain int, so a port left unset reads as 0. A null
    /// GusPasswordChange keeps the current password. WorkstationsToAdd and WorkstationsToDelete
    /// apply to a Primary GUS silent install, and each change object follows its own Modify flag.
    /// The lists may be null.
    /// </summary>
    public class GusConfiguration
    {
        /// <summary>
        /// True if the configuration is meant for local server only, else False.
        /// </summary>
        public bool? IsLocalMachineOnly { get; set; }

        /// <summary>
        /// True to disable the background GUS operations when the Main GUS does not respond.
        /// </summary>
        public bool? IsBackgroundCheckDisabled { get; set; }

        /// <summary>
        /// True to forcibly disable the background GUS operations when the Main GUS does not respond, if PeerConfiguration is null, else False.
        /// </summary>
        public bool? ForceDisableBackgroundCheck { get; set; }

        /// <summary>
        /// A list of servers that should able to communicate with the the local server
        /// </summary>
        public List<PeerConfiguration> PeerConfiguration { get; set; }

        /// <summary>
        /// List of Addresses entries silent-installed in the configuration file
        /// </summary>
        public List<ServerAddress> ServerAddresses { get; set; }

        /// <summary>
        /// Information related to File logging.
        /// </summary>
        public LogSettings LogSettings { get; set; }

        /// <summary>
        /// Information related to the software updates downloading from WAN.
        /// </summary>
        public DownloadSettings DownloadSettings { get; set; }

        /// <summary>
        /// A list of Slaves to be added from the configuration upon a Primary GUS silent mode install. 
        /// </summary>
        public List<SlaveConfiguration> WorkstationsToAdd { get; set; }

        /// <summary>
        /// A list of Slaves to be deleted from the configuration upon a Primary GUS silent mode install.  
        /// </summary>
        public List<SlaveConfiguration> WorkstationsToDelete { get; set; }

        /// <summary>
        /// The Security Center installation directory.
        /// </summary>
        /// <example>C:/Program Files/Lantedor/Security Center/</example>
        public string SecurityCenterDirectory { get; set; }

        /// <summary>
        /// Security Center access credentials.
        /// </summary>
        public SecurityCenterCredentials SecurityCenterCredentials { get; set; }

        /// <summary>
        /// Information related to the GUS web administration password change. (null to keep the same password)
        /// </summary>
        public PasswordChange GusPasswordChange { get; set; }

        /// <summary>
        /// The main GUS connection string.
        /// </summary>
        /// <example>https://primary:port/ </example>
        public string MasterConnectionString { get; set; }

        /// <summary>
        /// Information related to GUS service identity change.
        /// </summary>
        public GusServiceUserChange GusServiceUserChange { get; set; }

        /// <summary>
        /// Information related to the web proxy server settings.
        /// </summary>
        public WebProxyChange WebProxyChange { get; set; }

        /// <summary>
        /// The port number used to access SC REST API.
        /// </summary>
        public int ServerAdminPort { get; set; }
        
        /// <summary>
        /// True if the Security Center Lantedor Update Service plugin is disabled and can't be enabled.
        /// </summary>
        public bool IsScGusIntegrationDisabled { get; set; }

        /// <summary>
        /// To determine if the Main GUS should be used as proxy for all of its workstations.
        /// </summary>
        public bool UseMainAsProxy { get; set; }
    }
}
