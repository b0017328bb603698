// Stand-in for the base library's Guid extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid value) => value == Guid.Empty;

        /// <summary>
        /// The id as shown in debug traces.
        /// </summary>
        public static string GetDebugDisplayForEntity(this Guid entityId, bool includeName = true) => entityId.ToString();
    }
}
