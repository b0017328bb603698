using System;
using System.Diagnostics;
using System.Threading;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Runs an action once, a delay after the last of a burst of triggers: each trigger restarts
    /// the delay.
    /// </summary>
    public class Debouncer : IDisposable
    {
        private readonly Timer _timer;
        private readonly int _delayMilliseconds;
        private bool _disposed;

        /// <param name="catchExceptions">True to trace and swallow what the action throws, so it
        /// does not end the process from the timer thread.</param>
        public Debouncer(bool catchExceptions, Action action, int delayMilliseconds)
        {
            _delayMilliseconds = delayMilliseconds;
            _timer = new Timer(_ => TimedAction.Run(action, catchExceptions), null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Trigger()
        {
            lock (_timer)
            {
                if (!_disposed)
                {
                    _timer.Change(_delayMilliseconds, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// A pending run is dropped.
        /// </summary>
        public void Dispose()
        {
            lock (_timer)
            {
                _disposed = true;
                _timer.Dispose();
            }
        }
    }

    /// <summary>
    /// Runs the action of a <see cref="Debouncer"/> or <see cref="Throttler"/>.
    /// </summary>
    internal static class TimedAction
    {
        public static void Run(Action action, bool catchExceptions)
        {
            if (!catchExceptions)
            {
                action();
                return;
            }

            try
            {
                action();
            }
            catch (Exception exception)
            {
                Trace.WriteLine($"Timed action failed: {exception}");
            }
        }
    }
}
