// Stand-in for the host's Lantedor.Platform.Interfaces.Maps.IMapObjectStateColor; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Maps
{
    /// <summary>
    /// The color a map object takes in one state.
    /// </summary>
    public partial interface IMapObjectStateColor
    {
    }
}
