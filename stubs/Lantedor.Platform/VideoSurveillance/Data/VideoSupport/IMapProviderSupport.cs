// Stand-in for the host's Lantedor.VideoSurveillance.Data.VideoSupport.IMapProviderSupport; the host is not shipped.
namespace Lantedor.VideoSurveillance.Data.VideoSupport
{
    /// <summary>
    /// A video source that provides a map.
    /// </summary>
    public partial interface IMapProviderSupport
    {
    }
}
