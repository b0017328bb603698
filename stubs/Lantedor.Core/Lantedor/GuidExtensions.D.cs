// Stand-in for the base library's Guid extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static partial class GuidExtensions
    {
        /// <summary>The entity id as shown in debug logs; this stand-in has no entity lookup and shows the id only.</summary>
        public static string GetDebugDisplayForEntity(this Guid entityId, bool withName = true) => entityId.ToString();
    }
}
