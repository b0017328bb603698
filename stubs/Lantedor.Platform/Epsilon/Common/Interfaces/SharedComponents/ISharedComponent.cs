// Stand-in for the host's Lantedor.Epsilon.Common.Interfaces.SharedComponents.ISharedComponent; the host is not shipped.
namespace Lantedor.Epsilon.Common.Interfaces.SharedComponents
{
    /// <summary>
    /// A component the pages of a monitor share (the mapping engine...).
    /// </summary>
    public interface ISharedComponent
    {
    }
}
