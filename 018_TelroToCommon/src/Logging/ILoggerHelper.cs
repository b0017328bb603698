using System;

namespace TelroTo.Common.Logging
{
    /// <summary>
    /// A named logger. Entries below the configured level are dropped.
    /// </summary>
    public interface ILoggerHelper : IDisposable
    {
        /// <summary>
        /// True when debug entries are written.
        /// </summary>
        bool IsDebugEnabled { get; }

        void TraceDebug(string message);
        void TraceDebug(string format, params object[] args);
        void TraceDebug(Exception exception, string message);

        void TraceInformation(string message);
        void TraceInformation(string format, params object[] args);
        void TraceInformation(Exception exception, string message);

        void TraceWarning(string message);
        void TraceWarning(Exception exception, string message);

        void TraceError(string message);
        void TraceError(Exception exception, string message);
    }
}
