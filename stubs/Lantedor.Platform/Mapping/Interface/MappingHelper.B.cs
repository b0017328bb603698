// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Mapping.Interface
{
    public partial class MappingHelper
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
    }
}
