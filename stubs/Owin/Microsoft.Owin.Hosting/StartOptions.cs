// Stand-in for Microsoft.Owin.Hosting.StartOptions (the OWIN libraries are not served here): where the host
// listens. Every URL is listened on; Port alone (no URL) means http://+:{Port}/.
using System.Collections.Generic;

namespace Microsoft.Owin.Hosting
{
    public class StartOptions
    {
        public IList<string> Urls { get; } = new List<string>();

        public int? Port { get; set; }
    }
}
