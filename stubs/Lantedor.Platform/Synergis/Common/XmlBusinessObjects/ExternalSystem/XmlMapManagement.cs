// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapManagement; the host is not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The configuration of the map manager role.
    /// </summary>
    public class XmlMapManagement
    {
        public Guid DefaultMapId { get; set; }

        public Guid DefaultRoleMapId { get; set; }

        public List<XmlMapProviderConfiguration> MapProviders { get; set; } = new List<XmlMapProviderConfiguration>();

        /// <summary>
        /// Reads the map management XML; null when there is none.
        /// </summary>
        public static XmlMapManagement Deserialize(string xml)
        {
            return null;
        }
    }
}
