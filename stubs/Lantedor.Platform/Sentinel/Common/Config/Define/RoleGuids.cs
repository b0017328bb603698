// Stand-in for the host's Lantedor.Sentinel.Common.Config.Define.RoleGuids; the host is not shipped.
using System;

namespace Lantedor.Sentinel.Common.Config.Define
{
    /// <summary>
    /// The type ids of the roles.
    /// </summary>
    public static class RoleGuids
    {
        public static readonly Guid MapManagement = new Guid("8C9B4A6E-4F0D-4C3E-9D6A-2B7E5F1A3C90");

        /// <summary>
        /// The external system type a role type id stands for.
        /// </summary>
        public static ExternalSystemType GetExternalSystemType(Guid roleType)
        {
            return ExternalSystemType.Lantedor;
        }
    }
}
