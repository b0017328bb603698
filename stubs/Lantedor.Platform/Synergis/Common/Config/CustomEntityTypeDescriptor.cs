// Stand-in for the host's Lantedor.Synergis.Common.Config.CustomEntityTypeDescriptor, Lantedor.Synergis.Common.Config.CustomEntityTypeCapabilities; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Config
{
    /// <summary>
    /// The description of a custom entity type.
    /// </summary>
    public class CustomEntityTypeDescriptor
    {
        public static CustomEntityTypeDescriptor Default { get; } = new CustomEntityTypeDescriptor();

        public CustomEntityTypeCapabilities Capabilities { get; set; } = CustomEntityTypeCapabilities.Entity;

        public bool HasCapability(CustomEntityTypeCapabilities capability) => (Capabilities & capability) == capability;
    }

    [Flags]
    public enum CustomEntityTypeCapabilities
    {
        None = 0,
        Entity = 1
    }
}
