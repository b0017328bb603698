using System.Collections.Generic;
using System.Linq;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    /// <summary>
    /// Records changes to stored settings keys that name no property of UnitAssistantSettings, one
    /// AuditData per key, like the unaudited formatter.
    /// </summary>
    internal class AuditFormatterUnknownUnitAssistantSettings : AuditFormatterUnauditedUnitAssistantSettings
    {
        protected override IDictionary<string, string> FilterAuditedProperties(IDictionary<string, string> dictionary, IEnumerable<string> unauditedProperties)
        {
            // The keys of the default settings are every known setting.
            var knownKeys = new UnitAssistantSettings().ToDictionary().Keys;
            return dictionary.Where(e => !knownKeys.Contains(e.Key)).ToDictionary(e => e.Key, e => e.Value);
        }
    }
}
