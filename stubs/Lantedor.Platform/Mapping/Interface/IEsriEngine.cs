// Stand-in for the host's Lantedor.Mapping.Interface.IEsriEngine; the host is not shipped.
using System;

namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The Esri mapping engine.
    /// </summary>
    public interface IEsriEngine
    {
        /// <summary>
        /// A configurer for one map server, or null.
        /// </summary>
        IEsriConfigurer CreateConfigurer(string serverUrl, Guid uniqueId);

        void LoadDefaultMap();
    }
}
