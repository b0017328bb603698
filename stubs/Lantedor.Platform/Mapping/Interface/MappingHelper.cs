// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// Helpers about the mapping engines.
    /// </summary>
    public class MappingHelper
    {
        /// <summary>
        /// The identifier of the mapping (tab) the engine belongs to.
        /// </summary>
        public static Guid GetMappingIdentifier(IMapEngine mapEngine)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// The client id (key) configured for a map provider, or null.
        /// </summary>
        public static string GetMapProviderClientId(IWorkspace workspace, Guid providerId)
        {
            return null;
        }

        public static MappingHelper Instance { get; } = new MappingHelper();

        /// <summary>The name of a map provider; this stand-in knows no provider and gives null.</summary>
        public string GetProviderName(IDatastoreProxy proxy, Guid providerId)
        {
            return null;
        }
    }
}
