/*
 * Disposable proxy with the same host ping and URL check signatures as INetworkService.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy.Proxies
{
    public interface INetworkProxy : IDisposable
    {
        bool Ping(IEnumerable<string> hosts, TimeSpan timeout);

        bool HttpConnectionCheck(IEnumerable<string> urls);
    }
}
