// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface
{
    public partial class MappingHelper
    {
        /// <summary>
        /// The identifier of the engine's mapping; Guid.Empty without an engine.
        /// </summary>
        public static Guid GetMappingIdentifier(IMapEngine mapEngine) => mapEngine?.GetMappingIdentifier() ?? Guid.Empty;
    }
}
