using TelroTo.Common;
using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Nullable flags let a partial configuration leave settings unchanged; null means not
    /// supplied.
    /// </summary>
    public class GusConfiguration
    {
        /// <summary>
        ///     GetGusParameters defines the download path
        /// </summary>
        public DownloadSettings DownloadSettings { get; set; }

        /// <summary>
        ///     User defines whether the background checks are enabled or not.
        /// </summary>
        public bool? IsBackgroundCheckDisabled { get; set; }

        /// <summary>
        ///     This property is used to allow power users to configure the
        ///     service to force background check to be disabled.
        /// </summary>
        public bool? ForceDisableBackgroundCheck { get; set; }

        /// <summary>
        ///     Update the service settings not only locally but across all services
        /// </summary>
        public bool? IsLocalMachineOnly { get; set; }
        
        /// <summary>
        ///     GetGusParameters defines Log settings
        /// </summary>
        public LogSettings LogSettings { get; set; }

        /// <summary>
        ///     List of Peer configured
        /// </summary>
        public List<PeerConfiguration> PeerConfiguration { get; set; }

        /// <summary>
        ///     Addresses of this server
        /// </summary>
        public List<ServerAddress> ServerAddresses { get; set; }

        /// <summary>
        /// List of workstations to add as slaves 
        /// </summary>
        public List<SlaveConfiguration> WorkstationsToAdd { get; set; }

        /// <summary>
        /// List of workstations to remove as slaves 
        /// </summary>
        public List<SlaveConfiguration> WorkstationsToDelete { get; set; }

        /// <summary>
        /// Location for the Security Center. Used when performing the upgradation.
        /// </summary>
        public string SecurityCenterDirectory { get; set; }

        /// <summary>
        /// Server credential configuration
        /// </summary>
        public SecurityCenterCredentials SecurityCenterCredentials { get; set; }

        /// <summary>
        /// Change the GUS password
        /// </summary>
        public PasswordChange GusPasswordChange { get; set; }

        /// <summary>
        /// The connection string to master
        /// </summary>
        public string MasterConnectionString { get; set; }

        /// <summary>
        /// Change of the GUS service user
        /// </summary>
        public GusServiceUserChange GusServiceUserChange { get; set; }

        /// <summary>
        /// Change of the web proxy
        /// </summary>
        public WebProxyChange WebProxyChange { get; set; }

        /// <summary>
        /// Port of the Server Admin
        /// </summary>
        public int ServerAdminPort { get; set; }

        /// <summary>
        /// Disables the Security Center integration of the GUS
        /// </summary>
        public bool IsScGusIntegrationDisabled { get; set; }

        /// <summary>
        /// Sends the internet requests through the main GUS
        /// </summary>
        public bool UseMainAsProxy { get; set; }
    }
}
