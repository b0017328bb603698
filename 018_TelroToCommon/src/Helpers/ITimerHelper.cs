using System;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// A timer that can be rescheduled.
    /// </summary>
    public interface ITimerHelper : IDisposable
    {
        /// <summary>
        /// Next call after dueTime ms, then every period ms (-1: no repeat).
        /// </summary>
        bool Change(int dueTime, int period);
    }
}
