// Stand-in for the SDK's description of a custom entity type a plug-in registers (the host SDK is not shipped).
using System;

namespace Lantedor.Sdk.Administration.Entities
{
    public class CustomEntityTypeDescriptor
    {
        public Guid TypeId { get; set; }

        public string Name { get; set; }

        public CustomEntityTypeCapabilities Capabilities { get; set; }

        public Guid AddPrivilege { get; set; }

        public Guid RemovePrivilege { get; set; }

        public Guid ViewPrivilege { get; set; }

        public Guid ModifyPrivilege { get; set; }
    }
}
