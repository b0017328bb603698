// Stand-in for the host's Lantedor.Synergis.Common.XmlBusinessObjects.Map.AsyncLock; the host is not shipped.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Map
{
    /// <summary>
    /// A lock that asynchronous code can wait on.
    /// </summary>
    public class AsyncLock
    {
        private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(1, 1);

        public bool IsLockTaken => m_semaphore.CurrentCount == 0;

        public async Task<IDisposable> LockAsync()
        {
            await m_semaphore.WaitAsync().ConfigureAwait(false);
            return new Releaser(m_semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private SemaphoreSlim m_semaphore;

            public Releaser(SemaphoreSlim semaphore)
            {
                m_semaphore = semaphore;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref m_semaphore, null)?.Release();
            }
        }
    }
}
