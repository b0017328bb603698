// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonFailedEventArgs; the host is not shipped.
using System;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LogonFailedEventArgs
    {
        public LogonResult Code { get; set; }

        public bool IsLicenseValid { get; set; }

        public TimeSpan SuggestedRetryDelay { get; set; }
    }
}
