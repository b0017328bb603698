using System;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// A service of the online service, reached at a base address, possibly through a proxy site.
    /// </summary>
    public interface IExternalServiceBase : IDisposable
    {
        string GetBaseUrl();

        /// <summary>
        /// The address the proxy site forwards to, or null when no proxy site is used.
        /// </summary>
        string GetUrlForwardedToProxy();
    }
}
