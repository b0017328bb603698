/*
 * Registers three custom audit attributes with the base loader, each pairing a GUID string and the
 * number 7281 with a formatter type. The first two share one GUID and map it to the settings
 * formatter and the unaudited-settings formatter, while the third GUID maps to the
 * unknown-settings formatter.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Audit.Formatters;

namespace Lantedor.UnitAssistant.Interface.Audit
{
    /// <summary>
    /// The class that loads all audit attributes and formatters.
    /// </summary>
    internal class AuditFormatterLoader : AuditFormatterLoaderBase
    {
        #region Public functions.
        /// <summary>
        /// Add audit attributes.
        /// </summary>
        public override void AddAuditAttributes()
        {
            this.AddAuditAttribute( new CustomAuditAttribute( "EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof( AuditFormatterUnitAssistantSettings ) ) );
            this.AddAuditAttribute( new CustomAuditAttribute( "EE4720E5-7FD3-4029-8E69-C984765C8C1B", 7281, typeof( AuditFormatterUnauditedUnitAssistantSettings ) ) );
            this.AddAuditAttribute( new CustomAuditAttribute( "3A319D50-EFDE-4291-BC2B-9A2DBC2221D8", 7281, typeof( AuditFormatterUnknownUnitAssistantSettings ) ) );
        }
        #endregion

    }
}
