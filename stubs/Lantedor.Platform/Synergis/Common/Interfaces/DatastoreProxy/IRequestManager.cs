// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IRequestManager; the host is not shipped.
using System;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IRequestManager
    {
        /// <summary>
        /// Sends a request to the destination entity and waits for its response.
        /// </summary>
        Task<TResponse> SendRequestAsync<TResponse>(Guid destination, object request);
    }
}
