// Stand-in for the base library's Guid extensions in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static partial class GuidExtensions
    {
        public static bool IsEmpty(this Guid value) => value == Guid.Empty;
    }
}
