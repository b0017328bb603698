/*
 * Wraps one System.Threading.Timer behind ITimerHelper: the constructor starts it with the given
 * due time and period, Change reschedules it, and Dispose stops it for good.
 */
using System.Threading;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// <see cref="ITimerHelper"/> over a <see cref="Timer"/>.
    /// </summary>
    public class TimerHelper : ITimerHelper
    {
        private readonly Timer _timer;

        public TimerHelper(TimerCallback callback, object state, int dueTime, int period)
        {
            _timer = new Timer(callback, state, dueTime, period);
        }

        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
