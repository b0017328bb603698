// Stand-in for the host's role type extension Guid.GetExternalSystemType (Lantedor.Synergis.Common); the host is not shipped.
using System;

namespace Lantedor.Synergis.Common
{
    public static class RoleTypeExtensions
    {
        /// <summary>
        /// The external system a role type belongs to.
        /// </summary>
        public static Lantedor.Sentinel.Common.Config.Define.ExternalSystemType GetExternalSystemType(this Guid roleType) => Lantedor.Sentinel.Common.Config.Define.ExternalSystemType.Invalid;
    }
}
