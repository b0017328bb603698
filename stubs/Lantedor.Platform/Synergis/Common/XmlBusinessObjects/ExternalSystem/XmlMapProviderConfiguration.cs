// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapProviderConfiguration; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.Mapping;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    /// <summary>
    /// The configuration of a map provider.
    /// </summary>
    public class XmlMapProviderConfiguration
    {
        public Guid ProviderId { get; set; }

        public bool IsDefault { get; set; }

        public MappingType MappingType { get; set; }

        public List<XmlMapServer> MapServers { get; set; }

        public XmlArcGISLicense ArcGISLicense { get; set; }
    }
}
