// Stand-in for the host's Lantedor.Mapping.Interface.MappingHelper; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Mapping.Interface
{
    public partial class MappingHelper
    {
        public static MappingHelper Instance { get; } = new MappingHelper();

        /// <summary>The name of a map provider; this stand-in knows no provider and gives null.</summary>
        public string GetProviderName(IDatastoreProxy proxy, Guid providerId)
        {
            return null;
        }
    }
}
