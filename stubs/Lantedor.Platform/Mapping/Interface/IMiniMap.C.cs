// Stand-in for the host's Lantedor.Mapping.Interface.IMiniMap; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    public partial interface IMiniMap
    {
        bool IsMapSupported { get; }
    }
}
