using System.Collections.Generic;
using Lantedor.Platform.Audit;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.UnitAssistant.Interface.Audit;
using Lantedor.UnitAssistant.Interface.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.UnitAssistant.Interface.Common
{
    /// <summary>
    /// Container for xml serializable entitites.
    /// </summary>
    public class UnitAssistantXmlInfo : IAuditable
    {
        /// <summary>
        /// Refering to an instance of the <see cref="UnitAssistantSettings"/> class wich holds the specific settings of this UA instance.
        /// </summary>
        [CustomAudit("EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof(AuditFormatterUnitAssistantSettings))]
        public Dictionary<string, string> UnitAssistantSettings { get; set; } = new UnitAssistantSettings().ToDictionary();

        /// <summary>
        /// Any JSON members without a matching property land here and are written back on
        /// serialization, so unknown fields survive a load and save round trip.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> AdditionalData { get; set; } = new Dictionary<string, JToken>();
    }
}
