// Stand-in for the base library's Lantedor.Diagnostics.Logging.GlobalLogManager; the maker's base libraries are not shipped.
// Its loggers write nothing and have every level disabled.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public static class GlobalLogManager
    {
        public static ILogger CreateInstanceLogger(object owner, string friendlyName = null) => new SilentLogger();

        public static ILogger NullLogger { get; } = new SilentLogger();

        public static ILogger GetClassLogger(Type type) => new SilentLogger();

        private sealed class SilentLogger : ILogger
        {
            public EnabledLogger? Debug => null;
            public EnabledLogger? Info => null;
            public EnabledLogger? Warning => null;
            public EnabledLogger? Error => null;
            public void Assert(bool condition, string message) { }
            public void TraceDebug(string format, params object[] args) { }
            public void TraceDebug(Exception exception, string message) { }
            public void TraceInformation(string format, params object[] args) { }
            public void TracePerformance(string format, params object[] args) { }
            public void TraceWarning(string message) { }
            public void TraceWarning(Exception exception) { }
            public void TraceWarning(Exception exception, string format, params object[] args) { }
            public void TraceError(Exception exception, string message) { }
            public void Fail(string message) { }
            public void Dispose() { }
            public void TraceInformation(Exception exception, string message) { }
            public void TraceError(string message) { }
        }
    }
}
