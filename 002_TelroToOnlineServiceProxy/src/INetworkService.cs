/*
 * Connectivity checks: ping a set of hosts within a timeout, or test whether URLs answer over
 * HTTP.
 */
using System;
using System.Collections.Generic;

namespace TelroTo.OnlineServiceProxy
{
    public interface INetworkService
    {
        bool Ping(IEnumerable<string> hosts, TimeSpan timeout);

        bool HttpConnectionCheck(IEnumerable<string> urls);
    }
}
