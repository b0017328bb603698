// Stand-in for the base library's Lantedor.Core.Common.Utilities.VoidType; the maker's base libraries are not shipped.
// The result type of a request that answers nothing.
namespace Lantedor.Core.Common.Utilities
{
    public struct VoidType
    {
        public static readonly VoidType Value = default(VoidType);
    }
}
