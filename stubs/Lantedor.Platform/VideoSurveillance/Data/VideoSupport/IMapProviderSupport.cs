// Stand-in for the host's Lantedor.VideoSurveillance.Data.VideoSupport.IMapProviderSupport; the host is not shipped.
using System;

namespace Lantedor.VideoSurveillance.Data.VideoSupport
{
    /// <summary>
    /// A video source that provides a map.
    /// </summary>
    public interface IMapProviderSupport
    {
        /// <summary>
        /// Raised with the delay when the map provider answers slowly.
        /// </summary>
        event EventHandler<int> LatencyDetected;
    }
}
