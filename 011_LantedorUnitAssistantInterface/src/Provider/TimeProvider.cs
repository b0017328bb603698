using System;
using System.Threading;

namespace Lantedor.UnitAssistant.Interface.Provider
{
    /// <summary>
    /// Source of timed cancellations; Current can be replaced, for instance by tests.
    /// </summary>
    public class TimeProvider
    {
        public static TimeProvider Current { get; set; } = new TimeProvider();

        /// <summary>
        /// Returns a source that cancels itself once the delay has passed.
        /// </summary>
        public virtual CancellationTokenSource CreateTimedCancellationToken(TimeSpan delay)
        {
            return new CancellationTokenSource(delay);
        }
    }
}
