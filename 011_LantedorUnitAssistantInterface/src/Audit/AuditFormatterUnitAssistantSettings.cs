using System.Collections.Generic;
using Lantedor.Platform.Audit;
using Lantedor.UnitAssistant.Interface.Common;
using Lantedor.UnitAssistant.Interface.Settings;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    // We cannot derive this class from AuditExtractionEngine since our data storage entity is a dictionary

    /// <summary>
    /// AuditFormatter for UnitAssistantSettings.
    /// </summary>
    internal class AuditFormatterUnitAssistantSettings : AuditFormatter
    {
        #region Public functions
        /// <summary>
        /// Build the audit data
        /// </summary>
        /// <param name="auditDataStorage">Old and new config</param>
        /// <param name="auditAttribute">CustomAudit attribute for formatting the audit message</param>
        /// <returns>List of <see cref="AuditData"/></returns>
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // This call is done AFTER the settings have been written/deleted (by a call to SynergisDatabase.SetIsPropertyValue)
            Dictionary<string, string> oldDic = auditDataStorage.OldValue as Dictionary<string, string> ?? new Dictionary<string, string>();
            // Only the concrete Dictionary type is accepted here; any other dictionary type is
            // handled as empty.
            Dictionary<string, string> newDic = auditDataStorage.NewValue as Dictionary<string, string> ?? new Dictionary<string, string>();

            // Both sides are parsed into typed settings so the extraction engine can compare them
            // property by property using their audit attributes.
            var oldSettings = UnitAssistantSettings.Parse(oldDic);
            var newSettings = UnitAssistantSettings.Parse(newDic);
            
            return AuditExtractionEngine.GetAuditData(auditDataStorage.EntityId, oldSettings, newSettings);
        }

        #endregion
    }
}
