// Stand-in for the host's Lantedor.Mapping.Interface.IMiniMapOwner; the host is not shipped.
namespace Lantedor.Mapping.Interface
{
    /// <summary>
    /// The map a mini map follows.
    /// </summary>
    public partial interface IMiniMapOwner
    {
    }
}
