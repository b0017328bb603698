/*
 * Tells listeners that an agent's driver pack now has a new version; both values are fixed by the
 * constructor through private setters.
 */
using System;

namespace Lantedor.Archiver.Common.EventArgs
{
    public class DriverPackVersionUpdatedEventArgs : System.EventArgs
    {
        public Guid AgentId { get; private set; }

        public Version Version { get; private set; }

        public DriverPackVersionUpdatedEventArgs(Guid agentId, Version version)
        {
            AgentId = agentId;
            Version = version;
        }
    }
}
