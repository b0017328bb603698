/*
 * Proxy options for GUS. GusRouteIds starts as an empty sequence rather than null, so it can be
 * enumerated without a check.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.OnlineServiceProxy.Models.Gus
{
    public class GusProxyOptions : ProxyOptions
    {
        public string GusId { get; set; }
        public IEnumerable<string> GusRouteIds { get; set; } = Enumerable.Empty<string>();
    }
}
