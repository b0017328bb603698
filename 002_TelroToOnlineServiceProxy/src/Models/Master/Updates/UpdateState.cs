/*
 * Tracks an update in progress: the current operation, its status, the final result once there is
 * one, and a progress percentage.
 */
using System.Xml.Serialization;
using TelroTo.OnlineServiceProxy.Models.Master.UpdateResults;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;

namespace TelroTo.OnlineServiceProxy.Models.Master.Updates
{
    public class UpdateState
    {
        public UpdateOperation Operation { get; set; }
        public UpdateStatus Status { get; set; }
        public UpdateResult Result { get; set; }
        /// <summary>
        /// Null when progress isn't known.
        /// </summary>
        public double? ProgressPercentage { get; set; }
    }
}
