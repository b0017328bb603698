// Stand-in for the base library's Lantedor.Diagnostics.Logging.EnabledLogger (one enabled log level); the maker's base libraries are not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public struct EnabledLogger
    {
        public void Trace(string message)
        {
        }

        public void Trace(Exception exception, string message)
        {
        }

        public void TraceMethod(string message)
        {
        }

        public void Trace(string message, Exception exception)
        {
        }

        public void Trace(Exception exception)
        {
        }
    }
}
