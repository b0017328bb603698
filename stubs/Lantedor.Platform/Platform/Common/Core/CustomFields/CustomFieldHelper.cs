// Stand-in for the host's Lantedor.Platform.Common.Core.CustomFields.CustomFieldHelper; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Common.Core.CustomFields
{
    public static class CustomFieldHelper
    {
        /// <summary>
        /// The custom field of that Guid, or null; this stand-in knows none.
        /// </summary>
        public static CustomField GetCustomField(IDatastoreProxy proxy, Guid customFieldGuid) => null;
    }
}
