using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using TelroTo.Business.Configuration;
using TelroTo.Business.Model;
using TelroTo.Common;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The settings of the update service: those of its data folder over those of its settings
    /// file.
    /// </summary>
    public class SettingsStore : StateStore<StoredSettings>
    {
        private const string FileName = "settings.json";
        private const int DefaultLogRetentionDays = 30;

        public SettingsStore(UpdateServiceOptions options) : base(new DataStore(options.DataFolder), FileName)
        {
            Options = options;
            if (string.IsNullOrEmpty(Read(settings => settings.GusId)))
            {
                Update(settings => settings.GusId = Guid.NewGuid().ToString());
            }
        }

        public UpdateServiceOptions Options { get; }

        public string GetMasterAddress()
        {
            return Read(settings => settings.MasterAddress) ?? Options.MasterAddress ?? string.Empty;
        }

        /// <summary>
        /// The Security Center directory: the one of the settings, else the main update service's
        /// machine.
        /// </summary>
        public string GetSecurityCenterDirectory()
        {
            return Read(settings => settings.SecurityCenterDirectory) ?? GetMasterAddress();
        }

        /// <summary>
        /// Standalone without a main update service, the main one when the main address names this
        /// machine, else a slave of the main one.
        /// </summary>
        public GusType GetGusType()
        {
            var masterAddress = GetMasterAddress();
            if (string.IsNullOrWhiteSpace(masterAddress))
            {
                return GusType.Standalone;
            }

            return IsThisMachine(masterAddress.Trim()) ? GusType.Master : GusType.Slave;
        }

        public string GetDownloadFolder()
        {
            var downloadSettings = Read(settings => settings.DownloadSettings);
            return downloadSettings?.OverwriteSettings == true && !string.IsNullOrWhiteSpace(downloadSettings.DownloadPath)
                ? downloadSettings.DownloadPath
                : Options.DownloadFolder;
        }

        public DownloadSettings GetDownloadSettings()
        {
            return new DownloadSettings
            {
                DownloadPath = GetDownloadFolder(),
                OverwriteSettings = Read(settings => settings.DownloadSettings?.OverwriteSettings ?? false)
            };
        }

        /// <summary>
        /// The log settings in force: the folder of the settings file unless overwritten.
        /// </summary>
        public LogSettings GetLogSettings()
        {
            var logSettings = Read(settings => settings.LogSettings);
            var overwritten = logSettings?.OverwriteSettings == true && !string.IsNullOrWhiteSpace(logSettings.LogPath);
            return new LogSettings
            {
                LogPath = overwritten ? logSettings.LogPath : Options.LogFolder,
                OverwriteSettings = overwritten,
                Prefix = logSettings?.Prefix ?? string.Empty,
                RetentionPeriod = logSettings?.RetentionPeriod > 0 ? logSettings.RetentionPeriod : DefaultLogRetentionDays
            };
        }

        private static bool IsThisMachine(string address)
        {
            if (string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(address, Environment.MachineName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(address, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return IPAddress.TryParse(address, out var ipAddress) &&
                   (IPAddress.IsLoopback(ipAddress) ||
                    NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Any(a => a.Address.Equals(ipAddress)));
        }
    }
}
