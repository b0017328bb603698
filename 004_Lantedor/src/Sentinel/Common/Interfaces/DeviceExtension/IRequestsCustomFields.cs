/*
 * Lets an extension list the custom field definitions it wants supplied.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IRequestsCustomFields
    {
        IEnumerable<CustomFieldDefinition> RequestedCustomFields { get; }
    }
}
