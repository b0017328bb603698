/*
 * Each entry is formatted once, sent to Trace and then appended to the file named by the path
 * function at that moment, under a lock shared by all loggers. An entry is kept or dropped by
 * comparing TraceLevel values, so a logger at Info drops debug entries. A failed file write is
 * reported to Trace and swallowed. Dispose only stops later writes.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace TelroTo.Common.Logging
{
    /// <summary>
    /// Writes "time [LEVEL] name: message" lines, followed by the exception when there is one, to
    /// the log file and to the trace listeners.
    /// </summary>
    internal class LoggerHelper : ILoggerHelper
    {
        /// <summary>
        /// One lock for every logger, since loggers of the same factory share the file.
        /// </summary>
        private static readonly object FileLock = new object();

        private readonly string _name;
        private readonly TraceLevel _level;
        /// <summary>
        /// Called on every write rather than once, so the file can change between entries, as with
        /// the daily file of LogHelperFactory.
        /// </summary>
        private readonly Func<string> _logFilePath;
        private bool _disposed;

        public LoggerHelper(string name, TraceLevel level, Func<string> logFilePath)
        {
            _name = name;
            _level = level;
            _logFilePath = logFilePath;
        }

        /// <summary>
        /// Verbose is the highest TraceLevel, so only a logger set to Verbose reports true.
        /// </summary>
        public bool IsDebugEnabled => _level >= TraceLevel.Verbose;

        public void TraceDebug(string message) => Write(TraceLevel.Verbose, null, message);

        public void TraceDebug(string format, params object[] args) => Write(TraceLevel.Verbose, null, Format(format, args));

        public void TraceDebug(Exception exception, string message) => Write(TraceLevel.Verbose, exception, message);

        public void TraceInformation(string message) => Write(TraceLevel.Info, null, message);

        public void TraceInformation(string format, params object[] args) => Write(TraceLevel.Info, null, Format(format, args));

        public void TraceInformation(Exception exception, string message) => Write(TraceLevel.Info, exception, message);

        public void TraceWarning(string message) => Write(TraceLevel.Warning, null, message);

        public void TraceWarning(Exception exception, string message) => Write(TraceLevel.Warning, exception, message);

        public void TraceError(string message) => Write(TraceLevel.Error, null, message);

        public void TraceError(Exception exception, string message) => Write(TraceLevel.Error, exception, message);

        /// <summary>
        /// A disposed logger writes nothing more.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
        }

        private static string Format(string format, object[] args)
        {
            // Without arguments the text is returned unchanged and braces are not parsed, so "{0}"
            // with no args stays "{0}".
            return args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }

        private void Write(TraceLevel level, Exception exception, string message)
        {
            // TraceLevel rises from Off (0) to Verbose (4), so an entry is dropped when its level
            // is higher than the logger's: Verbose (4) > Info (3). A logger at Off drops every
            // entry.
            if (_disposed || level > _level)
            {
                return;
            }

            var entry = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)} [{GetLevelName(level)}] {_name}: {message}";
            if (exception != null)
            {
                entry += Environment.NewLine + exception;
            }

            // The entry reaches Trace before the file is tried, so it is kept even when the append
            // below fails.
            Trace.WriteLine(entry);

            lock (FileLock)
            {
                try
                {
                    // The path and its folder are worked out on each write, inside the lock, so a
                    // new day's file or a removed folder is created before the append.
                    var path = _logFilePath();
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.AppendAllText(path, entry + Environment.NewLine);
                }
                catch (Exception writeException) when (writeException is IOException || writeException is UnauthorizedAccessException)
                {
                    // Logging never stops the service: the entry has already gone to the trace.
                    Trace.WriteLine($"Unable to write the log file: {writeException.Message}");
                }
            }
        }

        private static string GetLevelName(TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Error:
                    return "ERROR";
                case TraceLevel.Warning:
                    return "WARN";
                case TraceLevel.Info:
                    return "INFO";
                // Verbose and any other value, such as Off, map to DEBUG.
                default:
                    return "DEBUG";
            }
        }
    }
}
