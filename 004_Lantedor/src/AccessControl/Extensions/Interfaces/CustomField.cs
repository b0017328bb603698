/*
 * Pairs an entity Guid with a value type; ICFEntity.TryGetCustomFieldValue takes it as its
 * argument.
 */
using System;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public class CustomField
    {
        public Guid EntityGuid { get; set; }
        public CustomFieldType ValueType { get; set; }
    }
}
