// Stand-in for the base library's Lantedor.Disposable (dispose-once base class); the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public abstract class Disposable : IDisposable
    {
        private bool m_isDisposed;

        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            OnDispose();
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose()
        {
        }
    }
}
