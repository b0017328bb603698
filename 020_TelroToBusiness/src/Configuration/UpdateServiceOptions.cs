using System;

namespace TelroTo.Business.Configuration
{
    /// <summary>
    /// What the settings file of the update service gives the business layer: its folders, the
    /// addresses of the online service, the download centre and the main update service, and the
    /// first waits of the timers.
    /// </summary>
    public class UpdateServiceOptions
    {
        /// <summary>
        /// Folder of the service's state files (settings, password, and the later slaves, requests
        /// and caches).
        /// </summary>
        public string DataFolder { get; set; }

        /// <summary>
        /// Folder of the downloaded packages unless the settings name another.
        /// </summary>
        public string DownloadFolder { get; set; }

        /// <summary>
        /// Folder of the log files unless the log settings name another.
        /// </summary>
        public string LogFolder { get; set; }

        public Uri OnlineServiceAddress { get; set; }

        public Uri DownloadCentreAddress { get; set; }

        /// <summary>
        /// The Security Center system whose machines this update service updates, by which the
        /// online service issues its tokens and selects its updates; none outside a system.
        /// </summary>
        public string SecurityCenterSystemId { get; set; }

        /// <summary>
        /// Address of the main update service; empty for a standalone one, this machine's own for
        /// the main one.
        /// </summary>
        public string MasterAddress { get; set; }

        /// <summary>
        /// Seconds before the first automatic online check.
        /// </summary>
        public int FirstCheckWaitTime { get; set; } = 300;

        /// <summary>
        /// Seconds before the first automatic enrollment.
        /// </summary>
        public int FirstEnrollWaitTime { get; set; } = 60;

        /// <summary>
        /// How many times a request may be forwarded from update service to update service.
        /// </summary>
        public int MaxRequestForwards { get; set; } = 3;

        /// <summary>
        /// Whether a self-signed certificate is made when the service has none.
        /// </summary>
        public bool EnableCertificateGeneration { get; set; } = true;
    }
}
