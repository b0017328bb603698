// Stand-in for the base library's Lantedor.Threading.Tasks.AsyncManualResetEvent; the maker's base libraries are not shipped.
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public class AsyncManualResetEvent
    {
        readonly TaskCompletionSource<bool> m_signal = new TaskCompletionSource<bool>();

        public void Set() => m_signal.TrySetResult(true);

        public Task WaitAsync(CancellationToken ct)
        {
            var cancelled = new TaskCompletionSource<bool>();
            ct.Register(() => cancelled.TrySetCanceled());
            return Task.WhenAny(m_signal.Task, cancelled.Task).Unwrap();
        }
    }
}
