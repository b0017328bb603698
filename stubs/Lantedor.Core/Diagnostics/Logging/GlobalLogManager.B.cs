// Stand-in for the base library's Lantedor.Diagnostics.Logging.GlobalLogManager; the maker's base libraries are not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public static partial class GlobalLogManager
    {
        private sealed partial class SilentLogger
        {
            public void TraceInformation(Exception exception, string message) { }
            public void TraceError(string message) { }
        }
    }
}
