/*
 * Builds audit entries for the UnitAssistantSettings properties that carry no audit attribute, by
 * comparing old and new string dictionaries key by key. GetAuditData collects those property names
 * by reflection and keeps only the dictionary entries whose keys match them. It then emits one
 * entry for each added, removed or changed key, with the key stored in ValueEx. Translate turns
 * each entry into a localized line that shows the key next to the property description.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Resources;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    internal class AuditFormatterUnauditedUnitAssistantSettings : AuditFormatter
    {
        #region Public functions

        /// <summary>
        /// Build the audit data
        /// </summary>
        /// <param name="auditDataStorage">Old and new config</param>
        /// <param name="auditAttribute">CustomAudit attribute for formatting the audit message</param>
        /// <returns>List of <see cref="AuditData" /></returns>
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            var result = new List<AuditData>();
            // Properties of nested Settings objects are added by their bare names with no prefix,
            // so dictionary keys are matched by property name alone.
            var unauditedProperties = FindUnauditedProperties(typeof(UnitAssistantSettings));
            // A value that is not a string dictionary, including null, is treated as empty, so
            // every key on the other side counts as added or removed.
            var oldDic = FilterAuditedProperties(auditDataStorage.OldValue as IDictionary<string, string> ?? new Dictionary<string, string>(), unauditedProperties);
            var newDic = FilterAuditedProperties(auditDataStorage.NewValue as IDictionary<string, string> ?? new Dictionary<string, string>(), unauditedProperties);

            var addedKeys = newDic.Where(e => !oldDic.ContainsKey(e.Key)).ToList();
            var removedKeys = oldDic.Where(e => !newDic.ContainsKey(e.Key)).ToList();
            // Keys that were not added must exist in oldDic, so the indexer lookup cannot miss.
            // For example, old {A:1,B:2} and new {B:3,C:4} give C as added, A as removed and B as
            // modified.
            var modifiedKeys = newDic.Keys.Except(addedKeys.Select(e => e.Key).ToList()).Where(k => oldDic[k] != newDic[k]).ToList();
            
            // Results come out in a fixed order: added entries, then removed, then modified.
            result.AddRange(GetAddedAuditDatas(addedKeys, auditDataStorage));
            result.AddRange(GetRemovedAuditDatas(removedKeys, auditDataStorage));
            result.AddRange(GetModifiedAuditDatas(modifiedKeys, oldDic, newDic, auditDataStorage));
            return result;
        }

        /// <summary>
        /// Generate a display message for a given audit data
        /// </summary>
        /// <param name="data">The audit data to translate</param>
        /// <param name="auditAttribute">The associated audit attribute</param>
        /// <param name="culture">The details culture for translation. Pass null for default culture info</param>
        /// <returns>The translated audit data</returns>
        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            // The localized string is used as a format taking four arguments: the property
            // description, the key after a dash, the old value and the new value.
            string display = TLanguage.GetString(11961, culture).Format(auditAttribute.GetPropertyDescription(culture), " - " + data.ValueEx, data.OldValue, data.NewValue);
            return new AuditDataDisplay(data, display);
        }
        #endregion

        #region other private functions
        private static List<string> FindUnauditedProperties(System.Type type)
        {
            var result = new List<string>();
            foreach (var property in type.GetProperties())
            {
                // A property whose type is a Settings type is not listed itself; its own
                // properties are searched instead.
                if ( typeof( Lantedor.UnitAssistant.Interface.Settings.Settings ).IsAssignableFrom( property.PropertyType ) )
                {
                    result.AddRange(FindUnauditedProperties(property.PropertyType));
                }
                else if (!property.CustomAttributes.Any(attr => typeof(AuditAttribute).IsAssignableFrom(attr.AttributeType)))
                {
                    result.Add(property.Name);
                }
            }
            return result;
        }

        protected virtual IDictionary<string, string> FilterAuditedProperties(IDictionary<string, string> dictionary, IEnumerable<string> unauditedProperties)
        {
            // Keeps only the entries whose key is in the unaudited name list, and copies them into
            // a new dictionary; being virtual, the rule can be replaced in a subclass.
            return dictionary.Where(e => unauditedProperties.Contains(e.Key)).ToDictionary(e => e.Key, e => e.Value);
        }
        private IEnumerable<AuditData> GetAddedAuditDatas(IEnumerable<KeyValuePair<string, string>> addedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            addedElements.ForEach(e =>
            {
                // Added entries have an empty old value, and the setting name goes in ValueEx so
                // that Translate can show it.
                AuditData data = new AuditData(storage.EntityId, storage.PropertyId, string.Empty, e.Value)
                {
                    ValueEx = e.Key
                };
                auditDatas.Add(data);
            });
            return auditDatas;
        }

        private IEnumerable<AuditData> GetRemovedAuditDatas(IEnumerable<KeyValuePair<string, string>> removedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            removedElements.ForEach(e =>
            {
                // Removed entries mirror added ones, with the value moved to the old side and an
                // empty new value.
                AuditData data = new AuditData(storage.EntityId, storage.PropertyId, e.Value, string.Empty)
                {
                    ValueEx = e.Key
                };
                auditDatas.Add(data);
            });
            return auditDatas;
        }
        private IEnumerable<AuditData> GetModifiedAuditDatas(IEnumerable<string> modifiedKeys, IDictionary<string, string> oldDic, IDictionary<string, string> newDic, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();
            modifiedKeys.ForEach(k =>
            {
                // Both lookups succeed because modified keys were taken from keys present in both
                // dictionaries.
                var data = new AuditData(storage.EntityId, storage.PropertyId, oldDic[k], newDic[k])
                {
                    ValueEx = k
                };
                auditDatas.Add(data);
            });
            return auditDatas;
        }
        #endregion
    }
}
