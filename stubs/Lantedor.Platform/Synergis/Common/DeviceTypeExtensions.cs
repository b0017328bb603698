// Stand-in for the host's Lantedor.Synergis.Common.DeviceTypeExtensions; the host is not shipped.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public static class DeviceTypeExtensions
    {
        /// <summary>
        /// The entity type of the unit that holds devices of this type.
        /// </summary>
        public static EntityType GetParentUnitType(this DeviceType deviceType) => EntityType.Unknown;
    }
}
