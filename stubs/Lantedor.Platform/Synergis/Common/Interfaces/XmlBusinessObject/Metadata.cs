// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.Metadata; the host is not shipped.
using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    /// <summary>
    /// A metadata (annotation) field of the reads; CustomFieldGuid is empty when no custom field backs it.
    /// </summary>
    public class Metadata
    {
        public string FieldName { get; set; }

        public Guid CustomFieldGuid { get; set; }

        public MetadataType Type { get; set; }

        public List<string> KnownValues { get; set; }
    }
}
