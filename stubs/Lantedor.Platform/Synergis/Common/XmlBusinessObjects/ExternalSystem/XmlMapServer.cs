// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapServer; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// A map server of the map manager.
    /// </summary>
    public class XmlMapServer
    {
        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public string ServerUrl { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool UseTokenAuthentication { get; set; }
    }
}
