// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.SystemConfigData; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// A configuration document of an external system.
    /// </summary>
    public class SystemConfigData
    {
        /// <summary>The document's XML.</summary>
        public string Data { get; set; }

        /// <summary>The owner of the document; Guid.Empty for the local system.</summary>
        public Guid Owner { get; set; }
    }
}
