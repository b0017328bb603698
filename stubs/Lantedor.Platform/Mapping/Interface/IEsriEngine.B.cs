// Stand-in for the host's Lantedor.Mapping.Interface.IEsriEngine; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface
{
    public partial interface IEsriEngine
    {
        /// <summary>
        /// A configurer for one map server, or null.
        /// </summary>
        IEsriConfigurer CreateConfigurer(string serverUrl, Guid uniqueId);
    }
}
