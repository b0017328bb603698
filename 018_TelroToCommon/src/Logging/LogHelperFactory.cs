using System;
using System.Diagnostics;
using System.IO;

using TelroTo.Common.Configuration;

namespace TelroTo.Common.Logging
{
    /// <summary>
    /// Creates loggers that write to one log file per day and to the trace listeners (the console
    /// by default). Folder, file prefix and level come from the log settings of the service
    /// (LogPath, LogPrefix, LogLevel) unless given here.
    /// </summary>
    public class LogHelperFactory : ILogHelperFactory
    {
        private const string DefaultLogFolder = "Logs";
        private const string LogFileName = "TelroTo.UpdateService";

        private readonly string _logFolder;
        private readonly string _prefix;
        private readonly TraceLevel _level;

        /// <summary>
        /// A null argument takes the value from the service settings, or its default: the Logs
        /// folder beside the program, no prefix, Info level.
        /// </summary>
        public LogHelperFactory(string logFolder = null, string prefix = null, TraceLevel? level = null)
        {
            _logFolder = logFolder
                ?? ServiceSettings.GetString("LogPath")
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DefaultLogFolder);
            _prefix = prefix ?? ServiceSettings.GetString("LogPrefix") ?? string.Empty;
            _level = level ?? ParseLevel(ServiceSettings.GetString("LogLevel"));
        }

        public ILoggerHelper CreateLoggerHelper(string name)
        {
            return new LoggerHelper(name, _level, GetLogFilePath);
        }

        /// <summary>
        /// The file of the day the entry is written, so a long-running service rolls over at
        /// midnight.
        /// </summary>
        private string GetLogFilePath()
        {
            return Path.Combine(_logFolder, $"{_prefix}{LogFileName}_{DateTime.Now:yyyyMMdd}.log");
        }

        /// <summary>
        /// Accepts the TraceLevel names (Off, Error, Warning, Info, Verbose) and Debug or Information.
        /// </summary>
        private static TraceLevel ParseLevel(string value)
        {
            if (string.Equals(value, "Debug", StringComparison.OrdinalIgnoreCase))
            {
                return TraceLevel.Verbose;
            }

            if (string.Equals(value, "Information", StringComparison.OrdinalIgnoreCase))
            {
                return TraceLevel.Info;
            }

            return Enum.TryParse(value, true, out TraceLevel level) ? level : TraceLevel.Info;
        }
    }
}
