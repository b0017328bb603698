// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponents; the host is not shipped.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.SharedComponents
{
    /// <summary>
    /// The ids of the components the pages of a monitor share.
    /// </summary>
    public static class SharedComponents
    {
        public static readonly Guid MappingEngine = new Guid("3D2E6B7A-1C4F-4E8B-9A5D-7F0C2B6E1A93");
    }
}
