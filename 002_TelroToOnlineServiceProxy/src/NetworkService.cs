/*
 * Runs reachability checks by creating a fresh NetworkProxy from the mapped options for each call;
 * the using block disposes it when the call ends. Any exception from the proxy is swallowed and
 * reported as false, so callers cannot tell an unreachable host from a failure inside the check.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models.Helper;
using TelroTo.OnlineServiceProxy.Proxies;
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy
{
    public class NetworkService : INetworkService
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;
        /// <summary>
        /// Mapped once in the constructor and reused for every proxy this service creates.
        /// </summary>
        private readonly NetworkProxyOptions _networkProxyOptions;

        public NetworkService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, NetworkServiceOptions networkServiceOptions)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
            _networkProxyOptions = mappingHelper.Map<NetworkServiceOptions, NetworkProxyOptions>(networkServiceOptions);
        }

        public bool Ping(IEnumerable<string> hosts, TimeSpan timeout)
        {
            using (var proxy = GetNetworkProxy())
            {
                try
                {
                    return proxy.Ping(hosts, timeout);
                }
                catch (Exception)
                {
                    // Returning from inside the using block still disposes the proxy before the
                    // method exits.
                    return false;
                }
            }
        }

        public bool HttpConnectionCheck(IEnumerable<string> urls)
        {
            using (var proxy = GetNetworkProxy())
            {
                try
                {
                    return proxy.HttpConnectionCheck(urls);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private INetworkProxy GetNetworkProxy()
        {
            return new NetworkProxy(_logHelperFactory, _networkProxyOptions);
        }
    }
}
