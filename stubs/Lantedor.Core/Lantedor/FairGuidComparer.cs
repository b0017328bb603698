// Stand-in for the base library's Lantedor.FairGuidComparer (Guid equality comparer); the maker's base libraries are not shipped.
using System;
using System.Collections.Generic;

namespace Lantedor
{
    public sealed class FairGuidComparer : IEqualityComparer<Guid>
    {
        public static FairGuidComparer Default { get; } = new FairGuidComparer();

        public bool Equals(Guid x, Guid y) => x == y;

        public int GetHashCode(Guid obj) => obj.GetHashCode();
    }
}
