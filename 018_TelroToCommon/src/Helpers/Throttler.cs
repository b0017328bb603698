using System;
using System.Threading;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Runs an action at most once per interval: the first trigger schedules a run at the end of
    /// the interval and the triggers before that run are merged into it.
    /// </summary>
    public class Throttler : IDisposable
    {
        private readonly Timer _timer;
        private readonly int _intervalMilliseconds;
        private bool _scheduled;
        private bool _suspended;

        /// <param name="catchExceptions">True to trace and swallow what the action throws, so it
        /// does not end the process from the timer thread.</param>
        public Throttler(bool catchExceptions, Action action, int intervalMilliseconds)
        {
            _intervalMilliseconds = intervalMilliseconds;
            _timer = new Timer(_ =>
            {
                lock (_timer)
                {
                    _scheduled = false;
                    if (_suspended)
                    {
                        return;
                    }
                }

                TimedAction.Run(action, catchExceptions);
            }, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Trigger()
        {
            lock (_timer)
            {
                if (_suspended || _scheduled)
                {
                    return;
                }

                _scheduled = true;
                _timer.Change(_intervalMilliseconds, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Drops the pending run and ignores later triggers.
        /// </summary>
        public void Suspend()
        {
            lock (_timer)
            {
                _suspended = true;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            Suspend();
            _timer.Dispose();
        }
    }
}
