// Stand-in for the base library's Lantedor.Diagnostics.Logging.ILogger; the maker's base libraries are not shipped.
using System;

namespace Lantedor.Diagnostics.Logging
{
    public interface ILogger : IDisposable
    {
        /// <summary>Each level is null while it is disabled.</summary>
        EnabledLogger? Debug { get; }

        EnabledLogger? Info { get; }

        EnabledLogger? Warning { get; }

        EnabledLogger? Error { get; }

        void Assert(bool condition, string message);

        void TraceDebug(string format, params object[] args);

        void TraceDebug(Exception exception, string message);

        void TraceInformation(string format, params object[] args);

        void TracePerformance(string format, params object[] args);

        void TraceWarning(string message);

        void TraceWarning(Exception exception);

        void TraceWarning(Exception exception, string format, params object[] args);

        void TraceError(Exception exception, string message);

        void Fail(string message);

        void TraceInformation(Exception exception, string message);

        void TraceError(string message);
    }
}
