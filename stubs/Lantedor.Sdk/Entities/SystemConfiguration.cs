// Stand-in for the SDK's Lantedor.Sdk.Entities.SystemConfiguration, the system-wide entity holding custom events and custom entity types (the host SDK is not shipped).
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Administration.Entities;
using Lantedor.Sdk.Entities.CustomEvents;

namespace Lantedor.Sdk.Entities
{
    public class SystemConfiguration : Entity
    {
        public static readonly Guid SystemConfigurationGuid = new Guid("00000000-0000-0000-0000-000000000007");

        private readonly List<CustomEntityTypeDescriptor> _customEntityTypes = new List<CustomEntityTypeDescriptor>();

        public SystemConfiguration()
        {
            Guid = SystemConfigurationGuid;
            CustomEventService = new CustomEventService();
        }

        public CustomEventService CustomEventService { get; private set; }

        public IList<CustomEntityTypeDescriptor> CustomEntityTypes
        {
            get { return _customEntityTypes.AsReadOnly(); }
        }

        /// <summary>Registers the type, replacing a registration with the same type id.</summary>
        public void AddOrUpdateCustomEntityType(CustomEntityTypeDescriptor descriptor)
        {
            _customEntityTypes.RemoveAll(d => d.TypeId == descriptor.TypeId);
            _customEntityTypes.Add(descriptor);
        }
    }
}
