/*
 * Serializable holder of settings-page view data: strings for credentials, modals, the master
 * connection string and a version, plus four boolean Display flags. Nothing is validated, so
 * strings start null and flags start false.
 */
using System;

namespace TelroTo.WebApi.Models
{
    [Serializable]
    public class SettingViewModel
    {
        public string CredentialsMaster { get; set; }

        public string CredentialsStandaloneAndMaster { get; set; }

        public string Modals { get; set; }

        public string Version { get; set; }

        public bool DisplayCredentialsPanel { get; set; }

        public bool DisplayIsScGusIntegrationDisabled { get; set; }

        public bool DisplayUseMasterAsProxy { get; set; }

        public bool DisplayServerAddresses { get; set; }

        public string MasterConnectionString { get; set; }

        public string Credentials { get; set; }
    }
}
