using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Common.RequestHandlers
{
    /// <summary>
    /// Sends a request to the handler registered for its type; the handler's failures come back as
    /// its exceptions.
    /// </summary>
    public interface IMediator
    {
        Task SendAsync(IRequest request, CancellationToken cancellationToken = default(CancellationToken));

        Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken));
    }
}
