// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.AsyncResult; the host is not shipped.
using System;

namespace Lantedor.Synergis.Common.Interfaces
{
    public class AsyncResult
    {
        public AsyncResult(AsyncCallback callback, object state)
        {
        }
    }
}
