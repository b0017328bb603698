using System;
using System.Runtime.Serialization;
using Lantedor.Archiver.Common.Enums;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Handles a unit discovery result
    /// </summary>
    [DataContract]
    public class DiscoverUnitResultArgs : System.EventArgs
    {
        /// <summary>
        /// Handles a result to a Discover Unit call
        /// </summary>
        /// <param name="agentId">Agent guid</param>
        /// <param name="discoverUnitErrorCode">Type of error</param>
        /// <param name="destinationGuid">GUID of unit on which the discovery was performed</param>
        /// <param name="unitGuid">GUID of the unit found during discovery</param>
        /// <param name="extension">Extension of the unit found during discovery</param>
        /// <param name="ipAddress">IP address of unit found during discovery</param>
        /// <param name="port">Port of the unit found during discovery</param>
        /// <param name="unitDriver">Driver of the unit found during discovery</param>
        public DiscoverUnitResultArgs(Guid agentId, DiscoverUnitErrorCode discoverUnitErrorCode, Guid destinationGuid, Guid unitGuid, int extension, string ipAddress, int port, string unitDriver)
        {
            // The agentId parameter fills SourceAgent, the agent that answered the discovery
            // request.
            SourceAgent = agentId;
            DiscoverUnitErrorCode = discoverUnitErrorCode;
            DestinationGuid = destinationGuid;
            UnitGuid = unitGuid;
            Extension = extension;
            IPAddress = ipAddress;
            Port = port;
            UnitDriver = unitDriver;
        }

        /// <summary>
        /// Type of error that may have occurred during discovery
        /// if DiscoverUnitErrorCode is not Ok, the other values are invalid,
        /// hence 0
        /// </summary>
        [DataMember]
        public DiscoverUnitErrorCode DiscoverUnitErrorCode { get; set; }

        /// <summary>
        /// The GUID of the unit on which the request was performed
        /// </summary>
        [DataMember]
        public Guid DestinationGuid { get; set; }

        /// <summary>
        /// The unit GUID of the unit found during discovery
        /// </summary>
        [DataMember]
        public Guid UnitGuid { get; set; }

        /// <summary>
        /// The extension of the unit found during discovery
        /// </summary>
        [DataMember]
        public int Extension { get; set; }

        /// <summary>
        /// The IP address of the unit found during discovery
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// The port of the unit found during discovery
        /// </summary>
        [DataMember]
        public int Port { get; set; }

        /// <summary>
        /// The unit driver of the unit found during discovery
        /// </summary>
        [DataMember]
        public string UnitDriver { get; set; }

        /// <summary>
        /// Returns the source agent that responded to the request
        /// should be the source agent of the message
        /// </summary>
        [DataMember]
        public Guid SourceAgent { get; set; }

        /// <summary>
        /// Converts to string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This text shows DestinationGuid in the braces, while the unit found during discovery
            // appears under "Unit".
            return
                string.Format(
                    "DiscoverUnit result: {0} at {1}:{2} for unit {{{3}}} extension {4} (Driver: {5}, Unit: {6}) ",
                    DiscoverUnitErrorCode, IPAddress, Port, DestinationGuid, Extension, UnitDriver, UnitGuid);
        }
    }
}
