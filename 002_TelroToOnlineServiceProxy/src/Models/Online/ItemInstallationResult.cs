/*
 * Per-gpack installation outcome: the gpack and product it belongs to, the version before and
 * after, a state, details, and any error codes.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Models.Online
{
    public class ItemInstallationResult
    {
        public int GpackId { get; set; }
        public Guid ProductId { get; set; }
        public string GpackName { get; set; }
        public string Key { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// The version before installation, while UpdateVersion is the one being installed.
        /// </summary>
        public string InitialVersion { get; set; }
        public string UpdateVersion { get; set; }
        public InstallationState State { get; set; }
        public string Details { get; set; }
        /// <summary>
        /// A list, so one item can report several error codes.
        /// </summary>
        public List<GusErrorCode> ErrorCodes { get; set; }
    }
}
